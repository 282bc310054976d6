/*
 * Builds the request paired 0x12, 0x15, which assigns cards to a mine. Make copies a long id, a
 * tower number and a mine id into tags 1 to 3 of the body, then appends the card ids to tag 4. The
 * tags follow the same order as its parameters.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_MineGarrsion
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Declared long, so ids beyond the int range survive. With TwosComplement, a value
            /// like 100000 takes three varint bytes.
            /// </summary>
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _tower = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int tower
            {
                get { return _tower; }
                set { _tower = value; }
            }
            private int _mineId = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mineId
            {
                get { return _mineId; }
                set { _mineId = value; }
            }
            /// <summary>
            /// A repeated field without IsPacked, so each card id is written as its own tag-4
            /// entry. Order and duplicates are kept exactly as added.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _cards = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(4, Name=@"cards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cards
            {
                get { return _cards; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1215_GuildTD_MineGarrsion
    {
        public static NetworkPacket Make(long _cid, int _tower, int _mineId, global::System.Collections.Generic.List<long> _cards)
        {
            C_GuildTD_MineGarrsion.data body = new C_GuildTD_MineGarrsion.data();
            body.cid = _cid;
            body.tower = _tower;
            body.mineId = _mineId;
            // Copies the ids into the body's list, so the caller's list is not shared. An empty
            // list sends no tag-4 entries, and null throws ArgumentNullException.
            body.cards.AddRange(_cards);
            return NetworkPacket.Create(0x12, 0x15, body);
        }
    }
}
