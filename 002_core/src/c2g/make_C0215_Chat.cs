/*
 * A request body with five fields, and a factory that copies five arguments into them in tag order
 * before creating packet 0x02/0x15. The fields are an enum at tag 1, text at tag 2, a long at tag
 * 3, a string at tag 4 and an int at tag 5. Every field has a zero or empty default and is omitted
 * when left at it, so the wire form can be much shorter than the full set of fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_Chat
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum is sent as a varint. Its zero value is the default and is not written.
            /// </summary>
            private core.ProtoEnum.ChatType _chatType = default(core.ProtoEnum.ChatType);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chatType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.ChatType))]
            public core.ProtoEnum.ChatType chatType
            {
                get { return _chatType; }
                set { _chatType = value; }
            }
            /// <summary>
            /// Tag 2 is a length-delimited UTF-8 string, and an empty string is omitted.
            /// </summary>
            private string _content = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string content
            {
                get { return _content; }
                set { _content = value; }
            }
            /// <summary>
            /// Tag 3 is a 64-bit varint. Its default is 0, so a value of 0 leaves the field absent
            /// on the wire.
            /// </summary>
            private long _toCId = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"toCId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long toCId
            {
                get { return _toCId; }
                set { _toCId = value; }
            }
            /// <summary>
            /// Tag 4. An empty string "" is not written.
            /// </summary>
            private string _tagName = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"tagName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string tagName
            {
                get { return _tagName; }
                set { _tagName = value; }
            }
            /// <summary>
            /// Tag 5 is a varint int, and 0 is omitted just as it is for the id at tag 3.
            /// </summary>
            private int _channel = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int channel
            {
                get { return _channel; }
                set { _channel = value; }
            }
            /// <summary>
            /// The extension holder is created lazily by protobuf-net, only when createIfMissing is
            /// true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0215_Chat
    {
        /// <summary>
        /// Every argument is copied as given. Passing 0, "" and 0 for the last three leaves tags 3
        /// to 5 off the wire, and tag 1 is written only if the enum is nonzero.
        /// </summary>
        public static NetworkPacket Make(core.ProtoEnum.ChatType _chatType, string _content, long _toCId, string _tagName, int _channel)
        {
            C_Chat.data body = new C_Chat.data();
            body.chatType = _chatType;
            body.content = _content;
            body.toCId = _toCId;
            body.tagName = _tagName;
            body.channel = _channel;
            // Codes 0x02 and 0x15 match the "0215" in the class name.
            return NetworkPacket.Create(0x02, 0x15, body);
        }
    }
}
