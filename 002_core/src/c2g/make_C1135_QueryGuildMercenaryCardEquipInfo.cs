/*
 * Builds a query that names both a sid and an ownerId. Make sets the two longs on a fresh
 * C_QueryGuildMercenaryCardEquipInfo.data and passes the body to NetworkPacket.Create with 0x11,
 * 0x35. The two fields go out under tags 1 and 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryGuildMercenaryCardEquipInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private long _ownerId = default(long);
            /// <summary>
            /// Tag 2 is independent of tag 1: each long is dropped on its own when it is 0, so a
            /// body with only ownerId set carries just the tag 2 entry.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"ownerId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long ownerId
            {
                get { return _ownerId; }
                set { _ownerId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1135_QueryGuildMercenaryCardEquipInfo
    {
        /// <summary>
        /// Both arguments are longs, so swapping them compiles silently and puts each value under
        /// the other tag.
        /// </summary>
        public static NetworkPacket Make(long _sid, long _ownerId)
        {
            C_QueryGuildMercenaryCardEquipInfo.data body = new C_QueryGuildMercenaryCardEquipInfo.data();
            body.sid = _sid;
            body.ownerId = _ownerId;
            return NetworkPacket.Create(0x11, 0x35, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
