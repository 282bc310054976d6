/*
 * Builds the request paired 0x13, 0x00, the first here whose first number is 0x13 rather than
 * 0x12. The contract is empty, so Make takes no arguments and always produces the same body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FacebookShareDaily
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1300_FacebookShareDaily
    {
        public static NetworkPacket Make()
        {
            C_FacebookShareDaily.data body = new C_FacebookShareDaily.data();
            return NetworkPacket.Create(0x13, 0x00, body);
        }
    }
}
