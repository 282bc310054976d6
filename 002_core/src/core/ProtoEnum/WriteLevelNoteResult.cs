/*
 * Level note write outcome. Only Succeed, 0, is named.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"WriteLevelNoteResult")]
  public enum WriteLevelNoteResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"Succeed", Value=0)]
      Succeed = 0,
    }
}
