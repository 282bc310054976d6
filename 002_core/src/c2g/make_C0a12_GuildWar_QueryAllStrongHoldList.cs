/*
 * Builds the client packet 0x0a/0x12, whose protobuf body has no members of its own, so only the
 * two opcode bytes passed with it to NetworkPacket.Create tell requests of this kind apart.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildWar_QueryAllStrongHoldList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0a12_GuildWar_QueryAllStrongHoldList
    {
        public static NetworkPacket Make()
        {
            // A new empty body is made on each call, so each packet gets its own instance.
            C_GuildWar_QueryAllStrongHoldList.data body = new C_GuildWar_QueryAllStrongHoldList.data();
            return NetworkPacket.Create(0x0a, 0x12, body);
        }
    }
}
