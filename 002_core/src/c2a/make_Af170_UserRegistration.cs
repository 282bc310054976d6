/*
 * Defines a protobuf message of four strings, with tags 1 to 4 for username, pwd, ip and deviceid.
 * A builder copies its parameters into a fresh body and hands it with the bytes 0xf1, 0x70 to
 * NetworkPacket.Create. Each call is independent and keeps no state.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_UserRegistration
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _username = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string username
            {
                get { return _username; }
                set { _username = value; }
            }
            private string _pwd = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pwd", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string pwd
            {
                get { return _pwd; }
                set { _pwd = value; }
            }
            /// <summary>
            /// ip is whatever the caller passes; nothing here looks up or checks an address.
            /// </summary>
            private string _ip = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string ip
            {
                get { return _ip; }
                set { _ip = value; }
            }
            private string _deviceid = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"deviceid", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string deviceid
            {
                get { return _deviceid; }
                set { _deviceid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af170_UserRegistration
    {
        /// <summary>
        /// The four string parameters map to tags 1 to 4 in order. Since they share a type, a
        /// swapped pair compiles and is sent under the wrong tags.
        /// </summary>
        public static NetworkPacket Make(string _username, string _pwd, string _ip, string _deviceid)
        {
            C_UserRegistration.data body = new C_UserRegistration.data();
            // Values are stored as given, so a null argument displaces the "" default.
            body.username = _username;
            body.pwd = _pwd;
            body.ip = _ip;
            body.deviceid = _deviceid;
            return NetworkPacket.Create(0xf1, 0x70, body);
        }
    }
}
