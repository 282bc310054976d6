/*
 * Declares GloryArenaStatus, a protobuf-net enum with twelve members holding the distinct values 0
 * through 11, one name each. Every value therefore converts to a single name and can have its own
 * switch case.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"GloryArenaStatus")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum GloryArenaStatus
    {
            /// <summary>
            /// GloryArenaClose is 0 and is therefore the default of any unset GloryArenaStatus
            /// variable or field.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaClose", Value=0)]
      GloryArenaClose = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaNotBegin_Half", Value=1)]
      GloryArenaNotBegin_Half = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaFighting", Value=2)]
      GloryArenaFighting = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaFighting_Final", Value=3)]
      GloryArenaFighting_Final = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaEnd", Value=4)]
      GloryArenaEnd = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaLocked", Value=5)]
      GloryArenaLocked = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaRankLimit", Value=6)]
      GloryArenaRankLimit = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaFinalRankLimit", Value=7)]
      GloryArenaFinalRankLimit = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"REGISTER_RANK", Value=8)]
      REGISTER_RANK = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"MATCHING", Value=9)]
      MATCHING = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"FINAL_READY", Value=10)]
      FINAL_READY = 10,
            /// <summary>
            /// Values compare only by number, so END at 11 and GloryArenaEnd at 4 are different
            /// statuses.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"END", Value=11)]
      END = 11
    }
}
