/*
 * Builds the request paired 0x12, 0x27. Make places its single int argument in tag 1 of an
 * otherwise empty contract and passes the result to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_BeginObtainMine
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// With TwosComplement, 300 encodes as two varint bytes after the one-byte key, and a
            /// negative id as ten.
            /// </summary>
            private int _refMineId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refMineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int refMineId
            {
                get { return _refMineId; }
                set { _refMineId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1227_GuildTD_BeginObtainMine
    {
        /// <summary>
        /// Takes the same argument and builds the same body as the 0x26 and 0x28 requests. Calling
        /// the wrong Make class sends the wrong request with no compile error.
        /// </summary>
        public static NetworkPacket Make(int _refMineId)
        {
            C_GuildTD_BeginObtainMine.data body = new C_GuildTD_BeginObtainMine.data();
            body.refMineId = _refMineId;
            return NetworkPacket.Create(0x12, 0x27, body);
        }
    }
}
