/*
 * Declares a protobuf-net message with a rslt code, score, dice, luckyDice, two repeated integer
 * lists, a position node, moveNumber and a repeated list of reward records, all in the nested data
 * class. Scalars equal to zero are skipped on the wire and nested messages are skipped when null.
 * protobuf-net fills the three lists in place because they have no setters.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RichRiskPlayerInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.RichRiskResult _rslt = default(core.ProtoEnum.RichRiskResult);
            /// <summary>
            /// rslt goes out as key 0x08 followed by the varint of the enum's integer value, for
            /// example 0x08 0x02 for the value 2.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rslt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RichRiskResult))]
            public core.ProtoEnum.RichRiskResult rslt
            {
                get { return _rslt; }
                set { _rslt = value; }
            }
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            private int _dice = default(int);
            /// <summary>
            /// dice uses key 0x18 (field 3, varint), so a value of 6 is the two bytes 0x18 0x06. A
            /// negative value takes eleven bytes in all, since TwosComplement sign-extends it to 64
            /// bits.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dice
            {
                get { return _dice; }
                set { _dice = value; }
            }
            private int _luckyDice = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"luckyDice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int luckyDice
            {
                get { return _luckyDice; }
                set { _luckyDice = value; }
            }
            /// <summary>
            /// buff is not marked packed, so each element is written with its own key: a buff
            /// holding 4, 7 and 9 becomes 0x28 0x04 0x28 0x07 0x28 0x09. Order and duplicates are
            /// kept, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _buff = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"buff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> buff
            {
                get { return _buff; }
            }
            /// <summary>
            /// buffLastMove is encoded the same way as buff, under field 6 (key 0x30); the two
            /// lists are independent and may differ in length.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _buffLastMove = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(6, Name=@"buffLastMove", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> buffLastMove
            {
                get { return _buffLastMove; }
            }
            /// <summary>
            /// position stays null after reading when field 7 is absent, so callers must check it
            /// before use.
            /// </summary>
            private core.RichRisk.Node _position = null;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RichRisk.Node position
            {
                get { return _position; }
                set { _position = value; }
            }
            private int _moveNumber = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"moveNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int moveNumber
            {
                get { return _moveNumber; }
                set { _moveNumber = value; }
            }
            /// <summary>
            /// protobuf-net appends dailyRewards elements during reading, one field-9 sub-message
            /// each, so reading into an instance that already holds items adds to them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.StageAwardInfo.data> _dailyRewards = new global::System.Collections.Generic.List<core.StageAwardInfo.data>();
            [global::ProtoBuf.ProtoMember(9, Name=@"dailyRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.StageAwardInfo.data> dailyRewards
            {
                get { return _dailyRewards; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
