/*
 * Defines a protobuf message of eight strings, tagged 1 to 8, and a builder that fills them from
 * its parameters and wraps the result with the byte pair 0xf1, 0x50. Make creates a new body on
 * each call, sets every field in tag order and passes the body straight to NetworkPacket.Create.
 * No state lives between calls, and the returned packet is built from that one body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_Login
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
            private string _authcode = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"authcode", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string authcode
            {
                get { return _authcode; }
                set { _authcode = value; }
            }
            /// <summary>
            /// ip at tag 3 and clientIP at tag 7 are separate fields filled from separate
            /// parameters; nothing here copies one into the other.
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
            private string _platformName = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"platformName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string platformName
            {
                get { return _platformName; }
                set { _platformName = value; }
            }
            private string _chargePlatformName = "";
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"chargePlatformName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string chargePlatformName
            {
                get { return _chargePlatformName; }
                set { _chargePlatformName = value; }
            }
            private string _clientIP = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"clientIP", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string clientIP
            {
                get { return _clientIP; }
                set { _clientIP = value; }
            }
            private string _country = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string country
            {
                get { return _country; }
                set { _country = value; }
            }
            /// <summary>
            /// Unknown tags seen on decode are kept here and written back, so this message can
            /// round-trip fields it does not declare.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af150_Login
    {
        /// <summary>
        /// All eight parameters are strings given in tag order, so swapping two arguments still
        /// compiles and silently sends each value under the other's tag. Check call sites by
        /// position when adding or reordering fields.
        /// </summary>
        public static NetworkPacket Make(string _username, string _authcode, string _ip, string _deviceid, string _platformName, string _chargePlatformName, string _clientIP, string _country)
        {
            C_Login.data body = new C_Login.data();
            // Values are copied as given: a null argument overwrites the "" default, and nothing
            // is trimmed or validated.
            body.username = _username;
            body.authcode = _authcode;
            body.ip = _ip;
            body.deviceid = _deviceid;
            body.platformName = _platformName;
            body.chargePlatformName = _chargePlatformName;
            body.clientIP = _clientIP;
            body.country = _country;
            // Every field is set before NetworkPacket.Create receives the body, so whatever that
            // call does with it sees the finished values.
            return NetworkPacket.Create(0xf1, 0x50, body);
        }
    }
}
