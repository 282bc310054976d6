/*
 * Builds the request paired 0x12, 0x18, which carries a long id in tag 1 and a mine id in tag 2.
 * Its body has the same shape as the one paired 0x12, 0x19. Changing the pair passed to
 * NetworkPacket.Create would turn one request into the other without changing the body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_AcceptMinePrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _mineId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mineId
            {
                get { return _mineId; }
                set { _mineId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1218_GuildTD_AcceptMinePrize
    {
        /// <summary>
        /// Copies both arguments without checking them. A mine id of 0 equals the field's initial
        /// value, so the body ends up exactly as if it had not been set.
        /// </summary>
        public static NetworkPacket Make(long _cid, int _mineId)
        {
            C_GuildTD_AcceptMinePrize.data body = new C_GuildTD_AcceptMinePrize.data();
            body.cid = _cid;
            body.mineId = _mineId;
            return NetworkPacket.Create(0x12, 0x18, body);
        }
    }
}
