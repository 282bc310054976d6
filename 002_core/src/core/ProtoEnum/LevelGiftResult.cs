/*
 * Outcome of claiming a level gift. The only named value is success at 0, which is also the enum's
 * default.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"LevelGiftResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum LevelGiftResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"LevelGiftResult_Success", Value=0)]
      LevelGiftResult_Success = 0
    }
}
