/*
 * Winner of a ladder arena fight as protobuf enum numbers: 1 is the attacking side and 2 is the
 * defending side.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"LadderFightResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum LadderFightResult
    {
            /// <summary>
            /// This invalid value is 0 and therefore the enum's default, so an unset result never
            /// reads as either side winning.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"LADDER_ARENA_FIGHT_RESULT_INVALID", Value=0)]
      LADDER_ARENA_FIGHT_RESULT_INVALID = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"LADDER_ARENA_FIGHT_RESULT_ATTACKER", Value=1)]
      LADDER_ARENA_FIGHT_RESULT_ATTACKER = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"LADDER_ARENA_FIGHT_RESULT_DEFENDER", Value=2)]
      LADDER_ARENA_FIGHT_RESULT_DEFENDER = 2
    }
}
