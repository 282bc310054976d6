/*
 * Builds the 0c86 request, which carries two integers, cardId and index: Make copies both into a
 * new data body and passes it with 0x0c, 0x86 to NetworkPacket.Create. The fields are optional
 * varints numbered 1 and 2, and neither carries a DefaultValue attribute.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_TreasureSelectCard
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at 0, and a newly made body holds 0 here until Make sets it.
            /// </summary>
            private int _cardId = 0;
            /// <summary>
            /// Field 1, tag byte 08.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int cardId
            {
                get { return _cardId; }
                set { _cardId = value; }
            }
            private int _index = 0;
            /// <summary>
            /// Field 2 with tag byte 10: cardId 4 with index 2 encodes as 08 04 10 02.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
    public class make_C0c86_TreasureSelectCard
    {
        public static NetworkPacket Make(int _cardId, int _index)
        {
            C_TreasureSelectCard.data body = new C_TreasureSelectCard.data();
            body.cardId = _cardId;
            // Both arguments are stored as given, with no range check on index.
            body.index = _index;
            return NetworkPacket.Create(0x0c, 0x86, body);
        }
    }
}
