/*
 * Builds the 0x17/0x09 request, which names one entry by serverId, cid and fightId. Make sets the
 * three values on a new contract object in tag order and passes it with the code bytes to
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReadGloryArenaFightReview
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private long _cid = default(long);
            /// <summary>
            /// cid is a 64-bit varint. A small positive id such as 1 costs one byte on the wire,
            /// while a negative id costs ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private long _fightId = default(long);
            /// <summary>
            /// fightId is a long at tag 3, so ids beyond the int range, such as 5000000000, fit.
            /// Like the other fields, it is left out when 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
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

    public class make_C1709_ReadGloryArenaFightReview
    {
        public static NetworkPacket Make(int _serverId, long _cid, long _fightId)
        {
            C_ReadGloryArenaFightReview.data body = new C_ReadGloryArenaFightReview.data();
            // The arguments are copied straight across. serverId and cid fill tags 1 and 2 just as
            // in the 1704 and 1705 requests, so a stored pair can be reused.
            body.serverId = _serverId;
            body.cid = _cid;
            body.fightId = _fightId;
            return NetworkPacket.Create(0x17, 0x09, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
