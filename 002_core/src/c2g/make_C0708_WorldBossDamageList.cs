/*
 * Builds a packet with an empty protobuf body and the pair 0x07, 0x08 through
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_WorldBossDamageList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Holds fields not declared in this contract, so an instance read from bytes keeps
            /// them; it is created lazily.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0708_WorldBossDamageList
    {
        public static NetworkPacket Make()
        {
            C_WorldBossDamageList.data body = new C_WorldBossDamageList.data();
            return NetworkPacket.Create(0x07, 0x08, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
