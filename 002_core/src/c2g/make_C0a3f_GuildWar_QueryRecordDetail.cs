/*
 * Builds the 0x0a/0x3f request carrying a single long fightId at tag 1, set on a new body and
 * serialized by NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildWar_QueryRecordDetail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Declared long, so values past the int range are carried. A varint long takes up to
            /// ten bytes, and zero is omitted.
            /// </summary>
            private long _fightId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long fightId
            {
                get { return _fightId; }
                set { _fightId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0a3f_GuildWar_QueryRecordDetail
    {
        /// <summary>
        /// Nothing is validated; a fightId of 0 produces an empty body.
        /// </summary>
        public static NetworkPacket Make(long _fightId)
        {
            C_GuildWar_QueryRecordDetail.data body = new C_GuildWar_QueryRecordDetail.data();
            body.fightId = _fightId;
            return NetworkPacket.Create(0x0a, 0x3f, body);
        }
    }
}
