using ProtoBuf;

/// <summary>
/// One reward: an item or character id and a count.
/// </summary>
[ProtoContract]
public class pbRewardItem
{
    [ProtoMember(1)]
    public int base_id;
    [ProtoMember(2)]
    public int num;
}
