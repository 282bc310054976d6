/*
 * Defines a message of two strings, deviceid at tag 1 and platformName at tag 2, and a builder
 * that copies both into a new body sent with the byte pair 0xf1, 0x53.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_AccountRemove
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This deviceid is tag 1, while the deviceid in the eight-string message is tag 4. Tag
            /// numbers are set per message and need not agree.
            /// </summary>
            private string _deviceid = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"deviceid", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string deviceid
            {
                get { return _deviceid; }
                set { _deviceid = value; }
            }
            private string _platformName = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"platformName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string platformName
            {
                get { return _platformName; }
                set { _platformName = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af153_AccountRemove
    {
        /// <summary>
        /// Parameter order matches tag order. Because both are strings, reversed arguments compile
        /// and land in the wrong fields.
        /// </summary>
        public static NetworkPacket Make(string _deviceid, string _platformName)
        {
            C_AccountRemove.data body = new C_AccountRemove.data();
            // Copied without checks, so a null argument replaces the "" default.
            body.deviceid = _deviceid;
            body.platformName = _platformName;
            return NetworkPacket.Create(0xf1, 0x53, body);
        }
    }
}
