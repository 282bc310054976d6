/*
 * Makes a packet whose body is a field-less C_ServerList.data, handing it with the fixed byte pair
 * 0xf1, 0x00 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2a
{
    public class C_ServerList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_Af100_ServerList
    {
        /// <summary>
        /// Each call builds a new empty body, so packets from separate calls share no objects.
        /// </summary>
        public static NetworkPacket Make()
        {
            C_ServerList.data body = new C_ServerList.data();
            return NetworkPacket.Create(0xf1, 0x00, body);
        }
    }
}
