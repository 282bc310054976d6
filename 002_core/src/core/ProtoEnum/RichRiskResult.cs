/*
 * Rich-risk action outcome. Success, SUCCESS and Ok all equal 0, while 1 reports a reward already
 * taken.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"RichRiskResult")]
  public enum RichRiskResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=0)]
      Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Ok", Value=0)]
      Ok = 0,
            /// <summary>
            /// This is the only failure value named.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"AlreadyGetReward", Value=1)]
      AlreadyGetReward = 1,
    }
}
