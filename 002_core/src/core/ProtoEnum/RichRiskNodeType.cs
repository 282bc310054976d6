/*
 * Node kinds on a rich-risk board, sent as protobuf enum numbers 0 to 9, each with one name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"RichRiskNodeType")]
  public enum RichRiskNodeType
    {
            /// <summary>
            /// Empty is 0 and is the default, so a node whose type is unset reads as Empty.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Empty", Value=0)]
      Empty = 0,
            /// <summary>
            /// Start and End are 1 and 2, separate from the content kinds 3 to 9.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Start", Value=1)]
      Start = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"End", Value=2)]
      End = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"Reward", Value=3)]
      Reward = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Shop", Value=4)]
      Shop = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"Bandit", Value=5)]
      Bandit = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"Event", Value=6)]
      Event = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"Lucky", Value=7)]
      Lucky = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"Teleport", Value=8)]
      Teleport = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"Reset", Value=9)]
      Reset = 9,
    }
}
