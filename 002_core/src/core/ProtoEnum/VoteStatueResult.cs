/*
 * Statue vote outcome. VoteOk and VSR_OK are both 0, and VSR_NoTimes at 1 is the only named
 * failure.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"VoteStatueResult")]
  public enum VoteStatueResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"VoteOk", Value=0)]
      VoteOk = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"VSR_OK", Value=0)]
      VSR_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"VSR_NoTimes", Value=1)]
      VSR_NoTimes = 1,
    }
}
