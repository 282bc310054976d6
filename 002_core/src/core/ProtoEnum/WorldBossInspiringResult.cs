/*
 * World boss inspiring outcomes as protobuf enum numbers 0 to 6, one name each. 0 is success and
 * the default.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"WorldBossInspiringResult")]
  public enum WorldBossInspiringResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_Success", Value=0)]
      WbInspiring_Success = 0,
            /// <summary>
            /// Values 1 to 5 name specific failures, while 6, Failed, carries no specific reason in
            /// its name.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_NotLogin", Value=1)]
      WbInspiring_NotLogin = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_NoPlayer", Value=2)]
      WbInspiring_NoPlayer = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_NoCrystal", Value=3)]
      WbInspiring_NoCrystal = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_NoAlive", Value=4)]
      WbInspiring_NoAlive = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_FightNotStart", Value=5)]
      WbInspiring_FightNotStart = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"WbInspiring_Failed", Value=6)]
      WbInspiring_Failed = 6,
    }
}
