/*
 * Builds the 0x16/0x03 request from a list of gem ids, a signet ref id and a card id. Make fills a
 * new protobuf-net contract object with the arguments and passes it with the two code bytes to
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SettingGemToSignet
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is readonly and has only a getter, so it can only be filled in place. Tag 1
            /// has no IsPacked, so each id goes on the wire with its own tag, and an empty list
            /// writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _gemSids = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"gemSids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> gemSids
            {
                get { return _gemSids; }
            }
            private int _signetRefid = default(int);
            /// <summary>
            /// A value of 0 matches the DefaultValue, so protobuf-net leaves the field out and the
            /// reader still gets 0. Tags 1 to 3 must keep matching the peer's layout.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"signetRefid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int signetRefid
            {
                get { return _signetRefid; }
                set { _signetRefid = value; }
            }
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1603_SettingGemToSignet
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _gemSids, int _signetRefid, long _cardSid)
        {
            C_SettingGemToSignet.data body = new C_SettingGemToSignet.data();
            // A null list is treated as empty. The ids are copied into the body, so later edits to
            // the caller's list do not change this packet.
            if (_gemSids != null) body.gemSids.AddRange(_gemSids);
            body.signetRefid = _signetRefid;
            body.cardSid = _cardSid;
            return NetworkPacket.Create(0x16, 0x03, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
