/*
 * Creates the 0x47, 0x05 packet, whose data body has no fields, so Make needs no input. The
 * warnings switched off at the top are switched back on after the namespace.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SubmitConsumeLottery
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C4705_SubmitConsumeLottery
    {
        public static NetworkPacket Make()
        {
            C_SubmitConsumeLottery.data body = new C_SubmitConsumeLottery.data();
            // Shares the first value 0x47 with the 0x03 and 0x04 packets shown before it.
            return NetworkPacket.Create(0x47, 0x05, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
