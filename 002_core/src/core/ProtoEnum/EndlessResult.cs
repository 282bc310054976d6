/*
 * Declares EndlessResult, a one-member protobuf-net enum; default(EndlessResult) is 0, which has
 * no name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"EndlessResult")]
  public enum EndlessResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=1)]
      SUCCESS = 1
    }
}
