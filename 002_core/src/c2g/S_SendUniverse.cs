/*
 * Groups two ints (messageType and clientType), a string key and a repeated string list (messages)
 * into a protobuf-net message named "data" under tags 1 to 4. Scalar fields that still hold their
 * defaults, 0 or "", are dropped on write, and the receiver fills them back in from the same
 * defaults.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_SendUniverse
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _messageType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"messageType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int messageType
            {
                get { return _messageType; }
                set { _messageType = value; }
            }
            private int _clientType = default(int);
            /// <summary>
            /// clientType is tag 2, a varint written only when non-zero; a value of 3 encodes as
            /// 0x10 0x03.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"clientType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int clientType
            {
                get { return _clientType; }
                set { _clientType = value; }
            }
            /// <summary>
            /// key starts as "" rather than null, and "" is also its declared default. An unset key
            /// therefore costs nothing on the wire and still reads back as a non-null string.
            /// </summary>
            private string _key = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string key
            {
                get { return _key; }
                set { _key = value; }
            }
            private readonly global::System.Collections.Generic.List<string> _messages = new global::System.Collections.Generic.List<string>();
            /// <summary>
            /// messages uses tag 4 (tag byte 0x22) for each string in order. With no setter,
            /// decoding adds to whatever the list already holds.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, Name=@"messages", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> messages
            {
                get { return _messages; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
