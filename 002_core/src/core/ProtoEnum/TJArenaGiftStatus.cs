/*
 * Arena gift state. Only 1, CanFetch, is named, which leaves 0 unnamed.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"TJArenaGiftStatus")]
  public enum TJArenaGiftStatus
    {
            [global::ProtoBuf.ProtoEnum(Name=@"CanFetch", Value=1)]
      CanFetch = 1,
    }
}
