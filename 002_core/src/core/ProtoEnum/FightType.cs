/*
 * Declares FightType, a two-value protobuf-net enum whose 0 member, FT_ACTIVE, is also
 * default(FightType).
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"FightType")]
  public enum FightType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"FT_ACTIVE", Value=0)]
      FT_ACTIVE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"FT_PASSIVE", Value=1)]
      FT_PASSIVE = 1
    }
}
