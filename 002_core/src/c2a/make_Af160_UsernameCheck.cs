/*
 * Defines a protobuf message holding a username under tag 1, and a static builder that puts its
 * argument in a new body and wraps it with the bytes 0xf1, 0x60.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_UsernameCheck
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _username = "";
            /// <summary>
            /// Strings use the default length-prefixed form: "abc" is tag 0x0A, length 3, then
            /// three bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string username
            {
                get { return _username; }
                set { _username = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af160_UsernameCheck
    {
        /// <summary>
        /// No length or character check is made here, and a null argument replaces the "" default.
        /// </summary>
        public static NetworkPacket Make(string _username)
        {
            C_UsernameCheck.data body = new C_UsernameCheck.data();
            body.username = _username;
            return NetworkPacket.Create(0xf1, 0x60, body);
        }
    }
}
