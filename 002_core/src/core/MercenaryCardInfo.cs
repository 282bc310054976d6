/*
 * Describes a card offered for hire as a protobuf-net message named data. It holds 64-bit cid and
 * cardSid ids, a player name, a refId, level, power, quality and starLevel, and garrPastTime,
 * income, hired and price values. Every scalar has a DefaultValue equal to its initialiser, so a
 * zero or empty value may be left off the wire and still reads back the same. Nothing here links
 * the fields, such as price to quality or hired to income; the class only stores and serializes
 * them.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class MercenaryCardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// cid and cardSid are separate 64-bit ids under fields 1 and 2. A cid of 300 encodes
            /// as 08 AC 02.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            /// <summary>
            /// An empty name is the default, so a card with no name set reads back as "" rather
            /// than null.
            /// </summary>
            private string _playerName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string playerName
            {
                get { return _playerName; }
                set { _playerName = value; }
            }
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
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
            /// power and the other stat fields are plain 32-bit ints with no clamping. A value
            /// above 2,147,483,647 cannot be stored, and a negative value is written as a ten-byte
            /// varint.
            /// </summary>
            private int _power = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int power
            {
                get { return _power; }
                set { _power = value; }
            }
            private int _quality = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int quality
            {
                get { return _quality; }
                set { _quality = value; }
            }
            private int _starLevel = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"starLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int starLevel
            {
                get { return _starLevel; }
                set { _starLevel = value; }
            }
            /// <summary>
            /// garrPastTime is an int whose unit this class does not fix, so the code that sets it
            /// and the code that reads it must agree on one.
            /// </summary>
            private int _garrPastTime = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"garrPastTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int garrPastTime
            {
                get { return _garrPastTime; }
                set { _garrPastTime = value; }
            }
            private int _income = default(int);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"income", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int income
            {
                get { return _income; }
                set { _income = value; }
            }
            /// <summary>
            /// hired is an int, not a bool, so values above 1 pass through unchanged.
            /// </summary>
            private int _hired = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"hired", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int hired
            {
                get { return _hired; }
                set { _hired = value; }
            }
            /// <summary>
            /// Field 12 encodes with the tag byte 60. A price of 0 is the default, so it may be
            /// left off the wire and still reads back as 0.
            /// </summary>
            private int _price = default(int);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int price
            {
                get { return _price; }
                set { _price = value; }
            }
            /// <summary>
            /// Keeps unknown fields across a read and re-write. The store is created on demand when
            /// createIfMissing is true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
