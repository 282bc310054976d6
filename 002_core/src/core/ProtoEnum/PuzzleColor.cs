/*
 * Colors of puzzle items and treasure boxes, sent as protobuf enum numbers. Several names alias
 * each value, so BLUE, Blue and PuzzleColor_Blue are equal and interchangeable.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"PuzzleColor")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum PuzzleColor
    {
            /// <summary>
            /// WHITE is the only name for 0 and is the default, so an unset color reads as WHITE.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"WHITE", Value=0)]
      WHITE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"BLUE", Value=1)]
      BLUE = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"Blue", Value=1)]
      Blue = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"PuzzleColor_Blue", Value=1)]
      PuzzleColor_Blue = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"RED", Value=2)]
      RED = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"Red", Value=2)]
      Red = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"PuzzleColor_Red", Value=2)]
      PuzzleColor_Red = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"PURPLE", Value=3)]
      PURPLE = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Purple", Value=3)]
      Purple = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"PuzzleColor_Purple", Value=3)]
      PuzzleColor_Purple = 3,
            /// <summary>
            /// Green has just one name, at 4, the highest value in the enum.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"PuzzleColor_Green", Value=4)]
      PuzzleColor_Green = 4
    }
}
