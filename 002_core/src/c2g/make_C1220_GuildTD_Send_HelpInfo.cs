/*
 * Builds the request paired 0x12, 0x20, with a mine id in tag 1 and a tower number in tag 2. Tags
 * are numbered per message: in the request paired 0x12, 0x15 the same two names sit in tags 3 and
 * 2. Tag numbers must therefore be checked per message, not assumed from the names.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_Send_HelpInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _mineId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mineId
            {
                get { return _mineId; }
                set { _mineId = value; }
            }
            private int _tower = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int tower
            {
                get { return _tower; }
                set { _tower = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1220_GuildTD_Send_HelpInfo
    {
        /// <summary>
        /// Both parameters are int, so the compiler cannot catch them passed in the wrong order.
        /// mineId goes first, as in tag 1.
        /// </summary>
        public static NetworkPacket Make(int _mineId, int _tower)
        {
            C_GuildTD_Send_HelpInfo.data body = new C_GuildTD_Send_HelpInfo.data();
            body.mineId = _mineId;
            body.tower = _tower;
            return NetworkPacket.Create(0x12, 0x20, body);
        }
    }
}
