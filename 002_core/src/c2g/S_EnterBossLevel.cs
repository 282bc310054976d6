/*
 * Collects a long id, a result enum and two ints into one protobuf-net contract, each as an
 * optional varint field numbered 1 to 4. Every member whose value is zero is skipped on write
 * because of its DefaultValue attribute. A payload where all four are zero is therefore empty.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_EnterBossLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Written under field 1 as key byte 8 followed by the varint; for example, 300 becomes
            /// AC 02.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// The enum goes under field 2, because field 1 here is the id rather than the result.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _res = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// A zero bossHp reads back the same as an absent one after deserialization, since both
            /// give 0.
            /// </summary>
            private int _bossHp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossHp
            {
                get { return _bossHp; }
                set { _bossHp = value; }
            }
            /// <summary>
            /// Negative values encode as ten-byte varints under TwosComplement.
            /// </summary>
            private int _bossGrade = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bossGrade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossGrade
            {
                get { return _bossGrade; }
                set { _bossGrade = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
