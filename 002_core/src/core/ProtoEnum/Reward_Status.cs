/*
 * Reward state. Only 1, fetchable, is named, so 0 has no name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"Reward_Status")]
  public enum Reward_Status
    {
            [global::ProtoBuf.ProtoEnum(Name=@"RS_CANFETCH", Value=1)]
      RS_CANFETCH = 1,
    }
}
