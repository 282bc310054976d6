/*
 * Quality upgrade outcome. 0 means success and is the default; 1 reports that the maximum level is
 * already reached.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"QualityUpResult")]
  public enum QualityUpResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"QualityUpResult_OK", Value=0)]
      QualityUpResult_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"QualityUpResult_OutOfMaxLevel", Value=1)]
      QualityUpResult_OutOfMaxLevel = 1,
    }
}
