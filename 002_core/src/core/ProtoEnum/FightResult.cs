/*
 * Declares FightResult, a protobuf-net enum with thirteen names over three values: six names are
 * 1, six are 2 and one is 3. Names with the same value are interchangeable in comparisons, and
 * ToString on such a value may return any of its names. A switch can use only one name per value.
 */
namespace core.ProtoEnum
{
  /// <summary>
  /// Nothing is 0, so an unset FightResult matches none of these names.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"FightResult")]
  public enum FightResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=1)]
      SUCCESS = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"WIN", Value=1)]
      WIN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FR_WIN", Value=1)]
      FR_WIN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FightResult_Win", Value=1)]
      FightResult_Win = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FightResultOK", Value=1)]
      FightResultOK = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"FIGHT_WIN", Value=1)]
      FIGHT_WIN = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"LOST", Value=2)]
      LOST = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FIGHT_LOSS", Value=2)]
      FIGHT_LOSS = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FightResult_Lost", Value=2)]
      FightResult_Lost = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FightResultFailed", Value=2)]
      FightResultFailed = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FR_LOSE", Value=2)]
      FR_LOSE = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FAILD", Value=2)]
      FAILD = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"FR_DRAW", Value=3)]
      FR_DRAW = 3
    }
}
