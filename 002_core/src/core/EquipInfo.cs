/*
 * Gathers two optional longs, eight optional ints and two repeated lists of
 * core.EquipWashAttr.data at tags 11 and 12 into one protobuf-net message. Scalars are varint
 * encoded and omitted at 0. The lists are readonly, never null and filled by appending, and each
 * element is written as its own length-delimited submessage. Both lists use the same element type,
 * so code that reads entries from one list can read the other's.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class EquipInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A 64-bit varint at tag 1; 0 is omitted, so a decoded 0 also stands for a value that
            /// was never set.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            private int _cellIndex = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cellIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int cellIndex
            {
                get { return _cellIndex; }
                set { _cellIndex = value; }
            }
            private int _enhanceLevel = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"enhanceLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int enhanceLevel
            {
                get { return _enhanceLevel; }
                set { _enhanceLevel = value; }
            }
            /// <summary>
            /// A second long at tag 4 with the same varint rules as tag 1; 0 is not written, so
            /// decoding cannot tell a 0 from an absent value.
            /// </summary>
            private long _equipCardId = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"equipCardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long equipCardId
            {
                get { return _equipCardId; }
                set { _equipCardId = value; }
            }
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            private int _enhanceCost = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"enhanceCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int enhanceCost
            {
                get { return _enhanceCost; }
                set { _enhanceCost = value; }
            }
            /// <summary>
            /// No range is enforced on this or on any other int here; a negative value round-trips
            /// unchanged and costs ten bytes on the wire.
            /// </summary>
            private int _criticalTimes = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"criticalTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int criticalTimes
            {
                get { return _criticalTimes; }
                set { _criticalTimes = value; }
            }
            private int _rebirthTimes = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"rebirthTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rebirthTimes
            {
                get { return _rebirthTimes; }
                set { _rebirthTimes = value; }
            }
            /// <summary>
            /// The ints at tags 9 and 10 are independent: setting one does not change the other,
            /// and each is omitted separately when it is 0.
            /// </summary>
            private int _refineId = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"refineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refineId
            {
                get { return _refineId; }
                set { _refineId = value; }
            }
            private int _refineLevel = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"refineLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refineLevel
            {
                get { return _refineLevel; }
                set { _refineLevel = value; }
            }
            /// <summary>
            /// Each element is written as key byte 90 (tag 11, wire type 2), then a length, then
            /// the element's bytes. An empty list writes nothing, and decoding into a reused
            /// instance appends to the entries already there.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EquipWashAttr.data> _washAttrs = new global::System.Collections.Generic.List<core.EquipWashAttr.data>();
            [global::ProtoBuf.ProtoMember(11, Name=@"washAttrs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipWashAttr.data> washAttrs
            {
                get { return _washAttrs; }
            }
            /// <summary>
            /// Same element type and encoding as the list at tag 11 but under key byte 98 for tag
            /// 12. Entries land in whichever list their tag names, so swapping the two tag numbers
            /// would move data from one list to the other.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EquipWashAttr.data> _enchantedAttrs = new global::System.Collections.Generic.List<core.EquipWashAttr.data>();
            [global::ProtoBuf.ProtoMember(12, Name=@"enchantedAttrs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipWashAttr.data> enchantedAttrs
            {
                get { return _enchantedAttrs; }
            }
            /// <summary>
            /// Keeps undeclared tags read from the stream so that re-serializing this object writes
            /// them back.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
