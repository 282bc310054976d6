/*
 * A request body of four strings at tags 1 to 4, and a factory that copies four arguments into it
 * in tag order before creating packet 0x01/0x53. Each string starts as "" and carries
 * DefaultValue(""), so empty strings are left off the wire and absent fields read back as "". A
 * null argument replaces the initializer for that field.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_DebugLogin
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1 is a length-delimited string, encoded as UTF-8 on the wire like every protobuf
            /// string.
            /// </summary>
            private string _userName = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string userName
            {
                get { return _userName; }
                set { _userName = value; }
            }
            /// <summary>
            /// Tag 2 follows the same empty-default rule as tag 1.
            /// </summary>
            private string _pid = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pid", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string pid
            {
                get { return _pid; }
                set { _pid = value; }
            }
            /// <summary>
            /// Tag 3 is stored exactly as passed in. Nothing in this class transforms it.
            /// </summary>
            private string _password = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"password", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string password
            {
                get { return _password; }
                set { _password = value; }
            }
            /// <summary>
            /// Tag 4 is the last field, and its initializer matches its DefaultValue.
            /// </summary>
            private string _token = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string token
            {
                get { return _token; }
                set { _token = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0153_DebugLogin
    {
        /// <summary>
        /// Parameter order matches tag order 1 to 4. Because all four are strings, swapping two
        /// arguments still compiles but sends values under the wrong tags.
        /// </summary>
        public static NetworkPacket Make(string _userName, string _pid, string _password, string _token)
        {
            C_DebugLogin.data body = new C_DebugLogin.data();
            body.userName = _userName;
            body.pid = _pid;
            body.password = _password;
            body.token = _token;
            return NetworkPacket.Create(0x01, 0x53, body);
        }
    }
}
