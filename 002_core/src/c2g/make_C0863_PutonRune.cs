/*
 * Builds the request with header bytes 0x08, 0x63 from a 64-bit card sid, a rune id and an index.
 * Make copies each argument into the matching field of a new C_PutonRune.data and passes it to
 * NetworkPacket.Create. Here cardSid is tag 1, unlike the equip requests, where it is tag 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_PutonRune
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private int _runeId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"runeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int runeId
            {
                get { return _runeId; }
                set { _runeId = value; }
            }
            private int _index = default(int);
            /// <summary>
            /// index is tag 3, so a value of 2 encodes as tag byte 0x18 then 0x02. An index of 0 is
            /// omitted and reads back as 0, the same as an unset index.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int index
            {
                get { return _index; }
                set { _index = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0863_PutonRune
    {
        /// <summary>
        /// No value is checked here, so out-of-range or negative arguments are sent as given.
        /// </summary>
        public static NetworkPacket Make(long _cardSid, int _runeId, int _index)
        {
            C_PutonRune.data body = new C_PutonRune.data();
            body.cardSid = _cardSid;
            body.runeId = _runeId;
            body.index = _index;
            return NetworkPacket.Create(0x08, 0x63, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
