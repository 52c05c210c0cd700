/*
 * Checks the config managers against the shipped tables: lookups by id and by other keys, weighted
 * random picks, Loop callbacks that stop on their first true, shop-row JSON and end-time parsing,
 * and guide skip rules. Most tests read the tables as loaded. The last one empties the gift-offer
 * table through reflection, and its finally clears the cached rows and the table entry again, so
 * later tests do not inherit the empty table. Skip and Edges turn fields and predicate results
 * into arrays and strings that a single assertion can compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The config tables as the game loads them: the shipped Resources/Config files, through the managers.
public class ConfigTableTests : GameTest
{
    [Fact]
    public void AboutIsFoundByIdAndByChannel()
    {
        Assert.Equal("葫芦兄弟 渠道版", ConfigAboutDataMgr.Get(2).content);
        // GetAboutData looks up by channel: channel 1 yields the row with id 1, and channel 9
        // matches no row, so the result is null.
        Assert.Equal(1, ConfigAboutDataMgr.GetAboutData(1).id);
        Assert.Null(ConfigAboutDataMgr.GetAboutData(9));
    }

    [Fact]
    public void BlessPicksOnlyTheItemsBuffsByWeight()
    {
        // A fixed seed makes the 200 draws repeat from run to run, so the band check below cannot
        // fail by chance.
        UnityEngine.Random.seed = 7;
        int[] picks = Enumerable.Range(0, 200).Select(i => ConfigBlessDataMgr.GetRandomBuffIdByItemId(3002)).ToArray();
        Assert.All(picks, id => Assert.Contains(id, new[] { 101, 102 }));
        // 30 to 70 of the 200 draws is 15 to 35 percent for buff 102.
        Assert.InRange(picks.Count(id => id == 102), 30, 70);
        // An item with no bless rows, such as 3001, yields 0 instead of a buff id.
        Assert.Equal(0, ConfigBlessDataMgr.GetRandomBuffIdByItemId(3001));
    }

    [Fact]
    public void BuffIsFoundByIdAndLoopStopsAtTheFirstAcceptedRow()
    {
        Assert.Equal("护盾", ConfigBuffDataMgr.Get(102).name);
        List<int> seen = new List<int>();
        // The callback records each id and returns true on the first row of type 2. Seeing exactly
        // 101 and 102 shows that rows are visited in table order and that the loop stops at that
        // row.
        ConfigBuffDataMgr.Loop(buff => { seen.Add(buff.id); return buff.type == 2; });
        Assert.Equal(new[] { 101, 102 }, seen);
    }

    [Fact]
    public void ItemConvTurnsEntriesIntoPositionsAndBadPartsIntoZero()
    {
        // Row 1 holds two position entries, and each becomes one Vector3 in order.
        Assert.Equal(new[] { new Vector3(1.5f, 0f, 2f), new Vector3(-1f, 0.5f, 0f) }, ConfigItemConvDataMgr.Get(1).GetConvPosList());
    }

    [Fact]
    public void ItemsAreFoundByIdBagAndKindAndPiecesByRange()
    {
        Assert.Equal(100, ConfigItemDataMgr.Get(3001).score_add);
        Assert.Null(ConfigItemDataMgr.Get(4));
        // Bag type 1 lists its ids in table order.
        Assert.Equal(new[] { 22006, 22007 }, ConfigItemDataMgr.GetIdByBagType(1));
        Assert.Equal(2, ConfigItemDataMgr.Get((ItemDef.Types)1, (ItemDef.SubTypes)2).id);
        Assert.Equal(22006, ConfigItemDataMgr.Get((ItemDef.Types)4, (ItemDef.SubTypes)1).id);
        // Type 4 has a row for subtype 1 but none for subtype 2.
        Assert.Null(ConfigItemDataMgr.Get((ItemDef.Types)4, (ItemDef.SubTypes)2));
        // Edges probes ids on both sides of a range's ends. Here 0110 means 22008 and 22030 are
        // pet fragments, while their neighbours 22007 and 22031 are not.
        Assert.Equal("0110", Edges(ConfigItemDataMgr.IsPetFragment, 22007, 22008, 22030, 22031));
        // Two ranges are probed: 22006 and 22007 pass while 22005 fails, and 22101 and 22106 pass
        // while 22100 and 22107 fail.
        Assert.Equal("0110110", Edges(ConfigItemDataMgr.IsPlayerFragment, 22005, 22006, 22007, 22100, 22101, 22106, 22107));
        Assert.Equal("0110", Edges(ConfigItemDataMgr.IsPartnerFragment, 22500, 22501, 22599, 22600));
        int seen = 0;
        // The callback returns true on its third call, so a count of 3 shows that Loop ends at the
        // first true.
        ConfigItemDataMgr.Loop(item => ++seen == 3);
        Assert.Equal(3, seen);
    }

    [Fact]
    public void ShopRowReadsItsItemJsonAndLocalEndTime()
    {
        ConfigItemShopData gift = new ConfigItemShopData { valid = 1, end_time = "[2030,1,2,3,4,5]",
            item = "{\"base_id\":\"22006\",\"num\":5,\"item\":[{\"base_id\":10004}]}" };
        ConfigItemShopData other = new ConfigItemShopData { valid = 2, item = "{\"base_id\":\"vip\"}" };
        // The base id comes back both as its JSON string and as an int. IsCharacterLibao is true
        // only for the base id inside the nested item list.
        Assert.Equal(new object[] { true, "22006", 22006, 5, true, false },
            new object[] { gift.Valid(), gift.GetRewardByBaseID(), gift.GetItemId(), gift.GetItemNum(), gift.IsCharacterLibao(10004), gift.IsCharacterLibao(10006) });
        // A non-numeric base id gives item id 0 and a missing num gives 1. Valid 2 counts as not
        // valid, and a missing end_time gives timestamp 0.
        Assert.Equal(new object[] { false, 0, 1, false, 0 },
            new object[] { other.Valid(), other.GetItemId(), other.GetItemNum(), other.IsCharacterLibao(10004), other.GetEndTimestamp() });
        // The runner's TZ is saved for the finally block, and ClearCachedData makes TimeZoneInfo
        // reread the variable after each change.
        string zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai"); // local time away from UTC
        TimeZoneInfo.ClearCachedData();
        try
        {
            // Converting the timestamp back to local time must give the same six fields, so
            // end_time is read as local time, not UTC.
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), DateTimeOffset.FromUnixTimeSeconds(gift.GetEndTimestamp()).LocalDateTime);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void GuideStepsKeepTheirSkipRulesAndCeilings()
    {
        ConfigGuideData first = ConfigGuideDataMgr.GetFirstGuide();
        Assert.Equal(new[] { 1001, 1, 10004, 1 }, new[] { first.id, first.ignore_type, first.ignore_id, first.ignore_count });
        // The first step's successor skips with type 2 on 22006 with count 0, and step 1003 has no
        // skip rule.
        Assert.Equal(new[] { 2, 22006, 0 }, Skip(ConfigGuideDataMgr.Get(first.next_id)));
        Assert.Equal(new[] { 0, 0, 0 }, Skip(ConfigGuideDataMgr.Get(1003)));
        Assert.Equal(new[] { 3, 3, 2 }, Skip(ConfigGuideDataMgr.Get(5001)));
        // In the shipped table, both ceilings fall on step 1003.
        Assert.Equal(1003, ConfigGuideDataMgr.NewbieGuideCeilId);
        Assert.Equal(1003, ConfigGuideDataMgr.GuideFlyingCeilId);
    }

    [Fact]
    public void AnEmptyGiftOfferTableFindsNoOffer()
    {
        // Both the manager's cached rows and ConfigManager's table map are private, so reflection
        // reaches them. Clearing the cache makes the manager read the emptied table.
        FieldInfo rows = typeof(ConfigGiftDefaultDataMgr).GetField("_giftDefaultData", BindingFlags.NonPublic | BindingFlags.Static);
        Dictionary<Type, Array> tables = (Dictionary<Type, Array>)typeof(ConfigManager)
            .GetField("_tables", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Singleton<ConfigManager>.Instance);
        try
        {
            rows.SetValue(null, null);
            tables[typeof(ConfigGiftDefaultData)] = new ConfigGiftDefaultData[0];
            Assert.Null(ConfigGiftDefaultDataMgr.Get(1));
            Assert.Null(ConfigGiftDefaultDataMgr.GetGiftDefaultData(GiftBagWindow.GiftBagType.GiftBagType_DoubleGold));
            // Classifying an empty table must leave the location lists empty rather than fail.
            ConfigGiftDefaultDataMgr.ClassifyDefaultGiftBagData();
            Assert.Empty(ConfigGiftDefaultDataMgr.CityWindowDefaultGiftDatas);
        }
        finally
        {
            // Clearing the cache, dropping the table entry and reclassifying undo the empty table
            // for the tests that follow.
            rows.SetValue(null, null);
            tables.Remove(typeof(ConfigGiftDefaultData));
            ConfigGiftDefaultDataMgr.ClassifyDefaultGiftBagData();
        }
    }

    /// <summary>
    /// Packs a guide step's three skip fields in a fixed order for one comparison.
    /// </summary>
    private static int[] Skip(ConfigGuideData step)
    {
        return new[] { step.ignore_type, step.ignore_id, step.ignore_count };
    }

    /// <summary>
    /// Maps each id to "1" or "0" by the predicate, keeping the order of the ids.
    /// </summary>
    private static string Edges(Func<int, bool> test, params int[] ids)
    {
        return string.Concat(ids.Select(id => test(id) ? "1" : "0"));
    }
}
