/*
 * Rank-up outcome. Only success is named, at 0, which is the default.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"RankUpResult")]
  public enum RankUpResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"RankUpResult_Success", Value=0)]
      RankUpResult_Success = 0,
    }
}
