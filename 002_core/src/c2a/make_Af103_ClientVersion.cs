/*
 * Declares a protobuf message with one string under tag 1, and a static builder that copies its
 * argument into a fresh body and wraps it with the byte pair 0xf1, 0x03.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_ClientVersion
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _version = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string version
            {
                get { return _version; }
                set { _version = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af103_ClientVersion
    {
        public static NetworkPacket Make(string _version)
        {
            C_ClientVersion.data body = new C_ClientVersion.data();
            // The argument is copied as given, so passing null replaces the "" default with null.
            // No trimming or validation happens here.
            body.version = _version;
            return NetworkPacket.Create(0xf1, 0x03, body);
        }
    }
}
