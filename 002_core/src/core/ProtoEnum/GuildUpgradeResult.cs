/*
 * Declares GuildUpgradeResult, a protobuf-net enum of five members with the distinct values 0
 * through 4, each with one name. GUR_Succ is 0, so it is what an unset GuildUpgradeResult holds;
 * the other four are non-zero.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"GuildUpgradeResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum GuildUpgradeResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"GUR_Succ", Value=0)]
      GUR_Succ = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GUR_Invalid", Value=1)]
      GUR_Invalid = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"GUR_NonLeaderUpgradeAndDestroy", Value=2)]
      GUR_NonLeaderUpgradeAndDestroy = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"GUR_HighestLevel", Value=3)]
      GUR_HighestLevel = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"GUR_NonDonate", Value=4)]
      GUR_NonDonate = 4
    }
}
