/*
 * Protobuf wrapper holding a repeated reward list as field 1.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class pbRewardItemList
{
    [ProtoMember(1)]
    public List<pbRewardItem> reward_list = new List<pbRewardItem>();
}
