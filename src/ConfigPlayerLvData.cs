/// <summary>
/// A character at a level; gold and condition_levelid are what the next level costs and needs.
/// </summary>
public class ConfigPlayerLvData : ConfigBase
{
    /// <summary>
    /// Item duration bonus of the level: type 0-4 picks the item, value the seconds.
    /// </summary>
    public class ItemAddTime
    {
        public int type;
        public float value;
    }

    public int id;
    public int player_id;
    public int level;
    public int life;
    public int point;
    public int star;
    public int gold;
    public int condition_levelid;
    public int item_type;
    public float item_value;

    public ItemAddTime GetItemChange()
    {
        ItemAddTime itemAddTime = new ItemAddTime();
        itemAddTime.type = item_type;
        itemAddTime.value = item_value;
        return itemAddTime;
    }
}
