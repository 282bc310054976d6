/*
 * Describes one card by its long id, its full card record and its equipment list, as a
 * protobuf-net message; any of the three may be missing on the wire, which leaves cardSid at 0,
 * card null or equipList empty.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryGuildMercenaryCardEquipInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cardSid = default(long);
            /// <summary>
            /// A long written as a plain varint, so an id up to 127 fits in one byte, and a zero id
            /// is skipped because of the DefaultValue attribute.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private core.CardInfo.data _card = null;
            /// <summary>
            /// Stays null when not sent, and protobuf-net writes nothing for a null card, so check
            /// it before use.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"card", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.CardInfo.data card
            {
                get { return _card; }
                set { _card = value; }
            }
            /// <summary>
            /// Readonly and never null; items are appended in wire order from tag 3.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EquipInfo.data> _equipList = new global::System.Collections.Generic.List<core.EquipInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"equipList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EquipInfo.data> equipList
            {
                get { return _equipList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
