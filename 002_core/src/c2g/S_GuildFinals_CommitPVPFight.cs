/*
 * Declares a protobuf-net message with an enum code ret and four integers, result, killCount,
 * preScore and nowScore, as fields 1 to 5, plus a list of core.PrizeItem.data entries as field 6.
 * It follows the PVE commit message's layout with an extra integer result inserted at field 2. As
 * a result, killCount and the scores sit one field number higher here: killCount is field 3 here
 * and field 2 there.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildFinals_CommitPVPFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// A plain int separate from the enum in ret, with no values defined for it in this
            /// type. Like the other defaults, 0 is omitted on the wire.
            /// </summary>
            private int _result = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _killCount = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"killCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int killCount
            {
                get { return _killCount; }
                set { _killCount = value; }
            }
            private int _preScore = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"preScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int preScore
            {
                get { return _preScore; }
                set { _preScore = value; }
            }
            private int _nowScore = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"nowScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int nowScore
            {
                get { return _nowScore; }
                set { _nowScore = value; }
            }
            /// <summary>
            /// Readonly and never null. Each prize entry is a length-delimited record with tag byte
            /// 0x32, an empty list writes nothing, and deserializing into a populated instance
            /// appends.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.PrizeItem.data> _prize = new global::System.Collections.Generic.List<core.PrizeItem.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"prize", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.PrizeItem.data> prize
            {
                get { return _prize; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Returns the lazily created unknown-field store. With createIfMissing false, it can
            /// return null when no unknown fields were read.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
