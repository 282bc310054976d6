/*
 * Result codes where both names equal 0, the default. No other value is named.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"StarLengResult")]
  public enum StarLengResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"eStarLengResult_Success", Value=0)]
      eStarLengResult_Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"STAR_LENG_RESULT_OK", Value=0)]
      STAR_LENG_RESULT_OK = 0,
    }
}
