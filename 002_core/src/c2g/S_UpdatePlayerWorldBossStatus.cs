/*
 * Protobuf-net message for S_UpdatePlayerWorldBossStatus with seven optional int fields, numbered
 * 1 to 7: reviveRemainSec, challengeTimes, totalDamage, inspiringTimes, getFightCD,
 * instantlyReviveTimes and onceDamage. Every field defaults to 0 and is left off the wire when 0.
 * So, apart from any kept extension data, an all-zero message serializes to nothing, and a reader
 * cannot tell a sent 0 from a missing field. Each property is an independent get/set pair with no
 * checks between fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdatePlayerWorldBossStatus
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Stored as int, so any value sent must fit in 32 bits. Negative values are allowed by
            /// the type and encode as ten-byte varints under TwosComplement.
            /// </summary>
            private int _reviveRemainSec = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reviveRemainSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int reviveRemainSec
            {
                get { return _reviveRemainSec; }
                set { _reviveRemainSec = value; }
            }
            private int _challengeTimes = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"challengeTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int challengeTimes
            {
                get { return _challengeTimes; }
                set { _challengeTimes = value; }
            }
            /// <summary>
            /// Like onceDamage, totalDamage is an int and holds values only up to 2,147,483,647.
            /// Whatever the sender computes must already fit that range before it is assigned here.
            /// </summary>
            private int _totalDamage = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"totalDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int totalDamage
            {
                get { return _totalDamage; }
                set { _totalDamage = value; }
            }
            private int _inspiringTimes = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"inspiringTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int inspiringTimes
            {
                get { return _inspiringTimes; }
                set { _inspiringTimes = value; }
            }
            /// <summary>
            /// Members are identified on the wire by field number, not by property name. Renaming
            /// getFightCD leaves the encoded bytes unchanged, while changing tag 5 breaks readers
            /// on the other side.
            /// </summary>
            private int _getFightCD = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"getFightCD", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int getFightCD
            {
                get { return _getFightCD; }
                set { _getFightCD = value; }
            }
            private int _instantlyReviveTimes = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"instantlyReviveTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int instantlyReviveTimes
            {
                get { return _instantlyReviveTimes; }
                set { _instantlyReviveTimes = value; }
            }
            private int _onceDamage = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"onceDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int onceDamage
            {
                get { return _onceDamage; }
                set { _onceDamage = value; }
            }
            /// <summary>
            /// Keeps any fields this contract does not declare, so they are written back out if the
            /// object is re-serialized.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
