/*
 * Builds the 0x0a/0x37 request. Make stores the given int id at tag 1 of a fresh body and returns
 * the packet produced by NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildWar_Signup
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0a37_GuildWar_Signup
    {
        /// <summary>
        /// Same body shape as the 0x36 request; only the second header byte differs, so passing the
        /// wrong byte would still send a well-formed but different request.
        /// </summary>
        public static NetworkPacket Make(int _id)
        {
            C_GuildWar_Signup.data body = new C_GuildWar_Signup.data();
            body.id = _id;
            return NetworkPacket.Create(0x0a, 0x37, body);
        }
    }
}
