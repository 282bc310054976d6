/*
 * Builds a request whose body declares no fields, so it carries no values of its own. Make only
 * creates an instance and passes it to NetworkPacket.Create with codes 0x10 and 0x3b, which match
 * the 103b in the class name.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryGuildRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C103b_QueryGuildRankList
    {
        public static NetworkPacket Make()
        {
            C_QueryGuildRankList.data body = new C_QueryGuildRankList.data();
            return NetworkPacket.Create(0x10, 0x3b, body);
        }
    }
}
