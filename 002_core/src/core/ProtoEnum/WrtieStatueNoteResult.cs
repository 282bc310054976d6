/*
 * Statue note write outcome. WrtieStatueNoteOk and WSNR_OK are both 0 and are the only names.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"WrtieStatueNoteResult")]
  public enum WrtieStatueNoteResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"WrtieStatueNoteOk", Value=0)]
      WrtieStatueNoteOk = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"WSNR_OK", Value=0)]
      WSNR_OK = 0,
    }
}
