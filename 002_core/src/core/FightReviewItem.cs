/*
 * Records one card's part in a fight review as a protobuf-net message of six integers: damage,
 * cardId, quality, star, level and camp at tags 1 to 6. Every field is optional with a zero
 * default. An item whose values are all zero therefore serializes to an empty payload and reads
 * back as a fresh object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FightReviewItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Stored as a 32-bit int, so damage totals written here must stay within int range. A
            /// negative value is written as a ten-byte varint.
            /// </summary>
            private int _damage = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            private int _cardId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int cardId
            {
                get { return _cardId; }
                set { _cardId = value; }
            }
            /// <summary>
            /// quality, star and level are independent numbers with no bounds checked here. Each is
            /// omitted when zero.
            /// </summary>
            private int _quality = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int quality
            {
                get { return _quality; }
                set { _quality = value; }
            }
            private int _star = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// camp is a plain number with no set of allowed values here. Because zero is the
            /// default, a zero camp is indistinguishable on the wire from an unset one.
            /// </summary>
            private int _camp = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"camp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int camp
            {
                get { return _camp; }
                set { _camp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Tags other than 1 to 6 found while reading are held here and written back unchanged.
            /// The store is created only when createIfMissing is true.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
