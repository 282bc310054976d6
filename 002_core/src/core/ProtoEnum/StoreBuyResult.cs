/*
 * Store purchase outcome. All three names are 0, so no nonzero number has a name here.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"StoreBuyResult")]
  public enum StoreBuyResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"STORE_BUY_SUCCEED", Value=0)]
      STORE_BUY_SUCCEED = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"STOREBUYRES_SUCCESS", Value=0)]
      STOREBUYRES_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SSB_SUCCESS", Value=0)]
      SSB_SUCCESS = 0,
    }
}
