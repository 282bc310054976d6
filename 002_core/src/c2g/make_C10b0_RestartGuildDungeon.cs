/*
 * Builds a request holding one integer, dungeonId, as protobuf field 1. Make sets it on a new body
 * and hands the body to NetworkPacket.Create with codes 0x10 and 0xb0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RestartGuildDungeon
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _dungeonId = 0;
            /// <summary>
            /// Varint under TwosComplement: small positive ids cost one byte each, ids from 128 to
            /// 16383 cost two, and any negative id costs ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dungeonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int dungeonId
            {
                get { return _dungeonId; }
                set { _dungeonId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C10b0_RestartGuildDungeon
    {
        public static NetworkPacket Make(int _dungeonId)
        {
            C_RestartGuildDungeon.data body = new C_RestartGuildDungeon.data();
            body.dungeonId = _dungeonId;
            return NetworkPacket.Create(0x10, 0xb0, body);
        }
    }
}
