/*
 * Declares a protobuf-net message with a success flag and four integer amounts, addScore, addGold,
 * addExp and gcScore, in the nested data class. Every member is optional with a zero or false
 * default, so any member left at its default is absent on the wire and reads back as that default.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_SaveArenaFightReview
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// success goes out as 0x08 0x01 when true and is omitted when false.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// TwosComplement stores addScore as a plain varint. A positive 3 costs one value byte
            /// (0x10 0x03), while a negative amount such as -3 costs ten value bytes.
            /// </summary>
            private int _addScore = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"addScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addScore
            {
                get { return _addScore; }
                set { _addScore = value; }
            }
            private int _addGold = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"addGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addGold
            {
                get { return _addGold; }
                set { _addGold = value; }
            }
            private int _addExp = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"addExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addExp
            {
                get { return _addExp; }
                set { _addExp = value; }
            }
            /// <summary>
            /// gcScore is field 5 (key 0x28) and is decoded on its own; nothing in this type sums
            /// the add fields or checks them against each other.
            /// </summary>
            private int _gcScore = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"gcScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gcScore
            {
                get { return _gcScore; }
                set { _gcScore = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
