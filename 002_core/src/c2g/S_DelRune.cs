/*
 * Declares a protobuf-net message with an int runeId (field 1) and an int count (field 2),
 * matching the layout of S_DelItem field for field.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_DelRune
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _runeId = default(int);
            /// <summary>
            /// A runeId of 0 is omitted on write and returned as 0 when absent, because the
            /// initializer and DefaultValue agree.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"runeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int runeId
            {
                get { return _runeId; }
                set { _runeId = value; }
            }
            private int _count = default(int);
            /// <summary>
            /// For instance, count 5 goes out as tag byte 0x10 (field 2, varint) followed by the
            /// single byte 0x05.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
