/*
 * Declares IconShowType, a protobuf-net enum of fifteen names over three values: twelve names are
 * 0, two are 1 and one is 2. Names that share a value are equal in comparisons, and only one name
 * per value can serve as a switch case label.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"IconShowType")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum IconShowType
    {
            /// <summary>
            /// Every name from here to eIconShowType_Entry is 0, which is also
            /// default(IconShowType), so an unset value equals all twelve of them and ToString on 0
            /// may give any one.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Hide", Value=0)]
      Hide = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"IS_UNSHOW", Value=0)]
      IS_UNSHOW = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"IST_HIDE", Value=0)]
      IST_HIDE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"DisAppear", Value=0)]
      DisAppear = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Closed", Value=0)]
      Closed = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"NEVER_SHOW", Value=0)]
      NEVER_SHOW = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"IconHide", Value=0)]
      IconHide = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"IST_NONE", Value=0)]
      IST_NONE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ISTNotOpen", Value=0)]
      ISTNotOpen = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"IST_FRAME", Value=0)]
      IST_FRAME = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"COLLECT", Value=0)]
      COLLECT = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"eIconShowType_Entry", Value=0)]
      eIconShowType_Entry = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"IST_Forever", Value=1)]
      IST_Forever = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"IconShowTypeAlways", Value=1)]
      IconShowTypeAlways = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"IST_RedPoint", Value=2)]
      IST_RedPoint = 2
    }
}
