/*
 * Builds the 0x16/0x22 request, which carries a single damage figure. Make copies the argument
 * into a new contract object and passes it with the code bytes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GetWorldBossReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _damage = default(int);
            /// <summary>
            /// The damage is an int, so values above 2147483647 cannot be sent. A value of 0
            /// matches the default and is left out, and a negative value encodes as a ten-byte
            /// varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1622_GetWorldBossReward
    {
        public static NetworkPacket Make(int _damage)
        {
            C_GetWorldBossReward.data body = new C_GetWorldBossReward.data();
            body.damage = _damage;
            return NetworkPacket.Create(0x16, 0x22, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
