/*
 * Sends a level id together with a piece of text. Make copies levelId into varint field 1 and
 * content into field 2, a length-prefixed string, then passes the body with 0x17, 0x22 to
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_WriteLevelNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// Starts as string.Empty rather than null, so reading content on a freshly created
            /// body never yields null. Make then overwrites it with whatever it is passed, null
            /// included.
            /// </summary>
            private string _content = string.Empty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string content
            {
                get { return _content; }
                set { _content = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1722_WriteLevelNote
    {
        public static NetworkPacket Make(int _levelId, string _content)
        {
            C_WriteLevelNote.data body = new C_WriteLevelNote.data();
            body.levelId = _levelId;
            // For example, content "ok" becomes tag byte 0x12, length 0x02, then its two UTF-8
            // bytes.
            body.content = _content;
            return NetworkPacket.Create(0x17, 0x22, body);
        }
    }
}
