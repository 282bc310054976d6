/*
 * Records a monster's state and counters from a fight as a protobuf-net message named data. It
 * holds refId and level, current and max hp, a battle time, and counts of attacks made, attacks
 * taken and hp reductions. All eight fields are 32-bit ints whose DefaultValue of 0 matches their
 * initialisers. No member compares them, so curHp above maxHp, or counts that disagree, are kept
 * as given.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class MonsterCheck
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A refId of 0 is the default and reads back the same whether it was sent or left out.
            /// </summary>
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// curHp and maxHp are independent fields. A negative curHp is encoded as a ten-byte
            /// varint, so -5 takes 11 bytes including the tag byte 18.
            /// </summary>
            private int _curHp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"curHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curHp
            {
                get { return _curHp; }
                set { _curHp = value; }
            }
            private int _maxHp = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"maxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxHp
            {
                get { return _maxHp; }
                set { _maxHp = value; }
            }
            /// <summary>
            /// battleTime is an int with no unit fixed here, so both sides must agree on one.
            /// </summary>
            private int _battleTime = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"battleTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int battleTime
            {
                get { return _battleTime; }
                set { _battleTime = value; }
            }
            /// <summary>
            /// attackCount, beAttackedCount and hpReducedCount are separate tallies. Nothing ties
            /// hpReducedCount to beAttackedCount, so 3 hits taken with 2 hp drops are stored as 3
            /// and 2.
            /// </summary>
            private int _attackCount = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"attackCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int attackCount
            {
                get { return _attackCount; }
                set { _attackCount = value; }
            }
            private int _beAttackedCount = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"beAttackedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beAttackedCount
            {
                get { return _beAttackedCount; }
                set { _beAttackedCount = value; }
            }
            private int _hpReducedCount = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hpReducedCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int hpReducedCount
            {
                get { return _hpReducedCount; }
                set { _hpReducedCount = value; }
            }
            /// <summary>
            /// Unknown fields read from the wire are kept here and written back out on
            /// re-serialization.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
