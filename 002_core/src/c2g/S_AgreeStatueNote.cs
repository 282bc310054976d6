/*
 * Declares the protobuf-net contract for S_AgreeStatueNote. Its nested data type carries a
 * core.ProtoEnum.AgreeStatueNoteResult eResult, followed by three ints (eStatueType, iSlot and
 * iNoteID) as fields 1 to 4, each encoded as a varint.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AgreeStatueNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Sent as the enum's integer value. Every member here has a DefaultValue, so any field
            /// at its default is left out, and an all-default instance with no stored extension
            /// data serializes to zero bytes.
            /// </summary>
            private core.ProtoEnum.AgreeStatueNoteResult _eResult = default(core.ProtoEnum.AgreeStatueNoteResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.AgreeStatueNoteResult))]
            public core.ProtoEnum.AgreeStatueNoteResult eResult
            {
                get { return _eResult; }
                set { _eResult = value; }
            }
            /// <summary>
            /// Although it is typed int here, the value goes on the wire the same way as the enum
            /// above, as a varint under key byte 0x10.
            /// </summary>
            private int _eStatueType = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"eStatueType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eStatueType
            {
                get { return _eStatueType; }
                set { _eStatueType = value; }
            }
            /// <summary>
            /// Key byte 0x18, so iSlot 3 is written as 0x18 0x03.
            /// </summary>
            private int _iSlot = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"iSlot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iSlot
            {
                get { return _iSlot; }
                set { _iSlot = value; }
            }
            /// <summary>
            /// Key byte 0x20. Reading a stream with no field 4 leaves iNoteID at zero.
            /// </summary>
            private int _iNoteID = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iNoteID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iNoteID
            {
                get { return _iNoteID; }
                set { _iNoteID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
