/*
 * Builds the 0x4a, 0x01 packet from an empty data body. Make takes no arguments and just wraps a
 * new body with NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReceiveGuildWorshipReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {

            /// <summary>
            /// Unknown fields met by protobuf-net are kept here.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C4a01_ReceiveGuildWorshipReward
    {
        public static NetworkPacket Make()
        {
            C_ReceiveGuildWorshipReward.data body = new C_ReceiveGuildWorshipReward.data();
            // 0x4a is lower-case hex for 74, and the class name writes it as 4a.
            return NetworkPacket.Create(0x4a, 0x01, body);
        }
    }
}
