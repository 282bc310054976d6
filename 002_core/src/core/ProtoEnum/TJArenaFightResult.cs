/*
 * Arena fight outcome as protobuf enum numbers, with many aliases: five names for a win at 1 and
 * three for a loss at 2.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"TJArenaFightResult")]
  public enum TJArenaFightResult
    {
            /// <summary>
            /// None is 0 and is the default, so an unset result reads as neither a win nor a loss.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
      None = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=1)]
      Success = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=1)]
      SUCCESS = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"WIN", Value=1)]
      WIN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"TJAFR_Win", Value=1)]
      TJAFR_Win = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FIGHT_WIN", Value=1)]
      FIGHT_WIN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"Fail", Value=2)]
      Fail = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FAIL", Value=2)]
      FAIL = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"TJAFR_Lose", Value=2)]
      TJAFR_Lose = 2,
            /// <summary>
            /// Defend is the single name for 3.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Defend", Value=3)]
      Defend = 3,
    }
}
