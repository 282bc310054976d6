/*
 * Defines a chat message record that protobuf-net reads and writes. The outer ChatInfo class only
 * wraps the nested data contract, which has eleven optional scalar and string members keyed by
 * field numbers 1 to 11. Each property is a plain get/set over a backing field that starts at the
 * value its DefaultValue attribute names. A value equal to that default is therefore not written,
 * and a field that is absent reads back as the same value. Field numbers this class does not
 * declare are kept in the extension store instead of being dropped.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class ChatInfo
    {
        /// <summary>
        /// The contract name is "data" here, as in the other message classes, so code tells the
        /// types apart only through their outer class. The name and the member Name strings affect
        /// generated schema text; the bytes on the wire carry only field numbers.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This initializer has to match the DefaultValue below. A reader that never sees field
            /// 1 leaves 0 here, and 0 is exactly the value a writer skips.
            /// </summary>
            private int _chatType = default(int);
            /// <summary>
            /// TwosComplement writes a plain varint. A chatType of 3 becomes the tag byte 0x08 ((1
            /// &lt;&lt; 3) | 0) followed by 0x03. A negative value takes ten bytes because it is
            /// sign-extended to 64 bits.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chatType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int chatType
            {
                get { return _chatType; }
                set { _chatType = value; }
            }
            /// <summary>
            /// Starts as "" rather than null, so a reader of a message without field 2 gets an
            /// empty string. An empty message string is not written at all.
            /// </summary>
            private string _message = "";
            /// <summary>
            /// Strings are length-delimited UTF-8, and the tag byte for field 2 is 0x12 ((2
            /// &lt;&lt; 3) | 2).
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string message
            {
                get { return _message; }
                set { _message = value; }
            }
            /// <summary>
            /// Stored as a 64-bit varint, so values beyond the int range survive. A send time of 0
            /// cannot be told apart from an unset one after a round trip.
            /// </summary>
            private long _sendTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sendTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sendTime
            {
                get { return _sendTime; }
                set { _sendTime = value; }
            }
            private string _senderName = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"senderName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string senderName
            {
                get { return _senderName; }
                set { _senderName = value; }
            }
            private long _senderId = default(long);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"senderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long senderId
            {
                get { return _senderId; }
                set { _senderId = value; }
            }
            private int _senderIcon = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"senderIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int senderIcon
            {
                get { return _senderIcon; }
                set { _senderIcon = value; }
            }
            private int _senderLevel = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"senderLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int senderLevel
            {
                get { return _senderLevel; }
                set { _senderLevel = value; }
            }
            private int _senderVipLevel = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"senderVipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int senderVipLevel
            {
                get { return _senderVipLevel; }
                set { _senderVipLevel = value; }
            }
            private int _senderBorderId = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"senderBorderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int senderBorderId
            {
                get { return _senderBorderId; }
                set { _senderBorderId = value; }
            }
            private string _senderGuildName = "";
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"senderGuildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string senderGuildName
            {
                get { return _senderGuildName; }
                set { _senderGuildName = value; }
            }
            private int _senderServerId = default(int);
            /// <summary>
            /// Field 11 still fits a one-byte tag: (11 &lt;&lt; 3) | 0 = 88 = 0x58. Numbers up to
            /// 15 fit in one byte; 16 and above need two.
            /// </summary>
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"senderServerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int senderServerId
            {
                get { return _senderServerId; }
                set { _senderServerId = value; }
            }
            /// <summary>
            /// Holds fields whose numbers are not declared in this class, so they survive a
            /// read-then-write cycle. It stays null until protobuf-net asks for it with
            /// createIfMissing set.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// This is an explicit interface implementation, reachable only through IExtensible.
            /// Extensible.GetExtensionObject creates the store through the ref parameter when
            /// createIfMissing is true. Otherwise it returns the current value, which may be null.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
