/*
 * Star level-up outcome. Only success is named, at 0.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"StarLevelUpResult")]
  public enum StarLevelUpResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"StarLevelUpResult_OK", Value=0)]
      StarLevelUpResult_OK = 0,
    }
}
