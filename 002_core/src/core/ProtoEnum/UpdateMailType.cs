/*
 * Mail update kinds. UPDATE_COLLECT is 0 and is the default, while Delete and DEL are both 1.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"UpdateMailType")]
  public enum UpdateMailType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"UPDATE_COLLECT", Value=0)]
      UPDATE_COLLECT = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Delete", Value=1)]
      Delete = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"DEL", Value=1)]
      DEL = 1,
    }
}
