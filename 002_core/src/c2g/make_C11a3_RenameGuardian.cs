/*
 * Builds the rename request: a sid and a name string are placed in a C_RenameGuardian.data body
 * and sent through NetworkPacket.Create with 0x11, 0xa3.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RenameGuardian
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            /// <summary>
            /// Starts as an empty string rather than null, so a body built without Make still has a
            /// usable name.
            /// </summary>
            private string _name = "";
            /// <summary>
            /// DataFormat.Default for a string means UTF-8 bytes with a length prefix; a name like
            /// Rex becomes the tag, the length 3, then three bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C11a3_RenameGuardian
    {
        public static NetworkPacket Make(long _sid, string _name)
        {
            C_RenameGuardian.data body = new C_RenameGuardian.data();
            body.sid = _sid;
            // Stores _name unchanged, so a null argument replaces the empty default; nothing here
            // trims the name or checks its length.
            body.name = _name;
            return NetworkPacket.Create(0x11, 0xa3, body);
        }
    }
}
