/*
 * Carries the numbers, card updates and outcome flag of one reply in a protobuf-net contract.
 * Scalars use DefaultValue, so any field left at zero or false is not written, and the list fills
 * by appending as tag 5 elements arrive. Tag numbers, not property names, identify fields on the
 * wire, so changing a number breaks old readers.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CommitBossFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Written as a plain varint under tag 1. For example, damage = 300 goes out as key
            /// byte 0x08 followed by 0xAC 0x02, while 0 equals the default and is not written at
            /// all.
            /// </summary>
            private int _damage = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            private int _addExp = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"addExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addExp
            {
                get { return _addExp; }
                set { _addExp = value; }
            }
            private int _prizeGold = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"prizeGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prizeGold
            {
                get { return _prizeGold; }
                set { _prizeGold = value; }
            }
            private int _flameGold = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"flameGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int flameGold
            {
                get { return _flameGold; }
                set { _flameGold = value; }
            }
            /// <summary>
            /// Read-only and created up front, so it is never null. Deserialization appends each
            /// tag 5 element to it, and an empty list puts nothing on the wire.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardTeamUpdateInfo.msg> _cardInfos = new global::System.Collections.Generic.List<core.CardTeamUpdateInfo.msg>();
            [global::ProtoBuf.ProtoMember(5, Name=@"cardInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardTeamUpdateInfo.msg> cardInfos
            {
                get { return _cardInfos; }
            }
            /// <summary>
            /// Because false is the default and is omitted, a reader cannot tell a false that was
            /// sent from a missing tag 6. True is written as key 0x30 followed by 0x01.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// TwosComplement encoding makes a negative bossHp cost ten bytes, because the value is
            /// sign-extended to 64 bits before varint encoding.
            /// </summary>
            private int _bossHp = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"bossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossHp
            {
                get { return _bossHp; }
                set { _bossHp = value; }
            }
            /// <summary>
            /// Preserves fields this contract does not know across a read and a later write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
