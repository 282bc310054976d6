/*
 * Declares the protobuf-net contract for S_AddMail. Its nested data type carries a long sId, an
 * int mailID, two long time values (pickUpTime and sendTime) and a repeated string list args,
 * tagged 1 to 5 in that order.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AddMail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1 as a varint has key byte 0x08. Zero is the DefaultValue, so it is not
            /// written and reads back as zero when absent.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// Key byte 0x10. A mailID of 200 takes two varint bytes (0xC8 0x01).
            /// </summary>
            private int _mailID = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mailID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mailID
            {
                get { return _mailID; }
                set { _mailID = value; }
            }
            /// <summary>
            /// Both time fields are plain longs with no unit or conversion applied here. Each is
            /// omitted on the wire when zero and reads back as zero when absent.
            /// </summary>
            private long _pickUpTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pickUpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long pickUpTime
            {
                get { return _pickUpTime; }
                set { _pickUpTime = value; }
            }
            private long _sendTime = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sendTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sendTime
            {
                get { return _sendTime; }
                set { _sendTime = value; }
            }
            /// <summary>
            /// Strings are never packed, so each entry is written as a separate field-5 record: key
            /// byte 0x2A, a length, then UTF-8 bytes. Order, duplicates and empty strings are all
            /// kept, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<string> _args = new global::System.Collections.Generic.List<string>();
            [global::ProtoBuf.ProtoMember(5, Name=@"args", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> args
            {
                get { return _args; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
