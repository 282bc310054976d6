/*
 * Builds the flame gold rank query, a request with an empty protobuf body sent under the byte pair
 * 0x0c, 0xbd.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryFlameGoldRank
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0cbd_QueryFlameGoldRank
    {
        public static NetworkPacket Make()
        {
            C_QueryFlameGoldRank.data body = new C_QueryFlameGoldRank.data();
            // Both rank bodies are identical and empty, so writing 0xbb here instead of 0xbd would
            // send the damage rank query.
            return NetworkPacket.Create(0x0c, 0xbd, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
