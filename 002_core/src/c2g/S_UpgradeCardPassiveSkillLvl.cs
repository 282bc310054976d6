/*
 * Returns the outcome of a passive skill upgrade as the protobuf-net contract named data. A
 * GeneralErrorResult and an sId come first, followed by a repeated list of ints under tag 3.
 * Unlike the active and leader replies, it carries many levels rather than one.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpgradeCardPassiveSkillLvl
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Zero enum value by default. When res equals it, tag 1 is skipped on write.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _res = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// sId 0 is omitted, and a missing tag 2 reads as 0.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// The list is readonly and has no setter, so protobuf-net fills it with Add while
            /// reading and callers change it in place. Without IsPacked, each int goes out as its
            /// own tag-3 varint in list order. An empty list writes nothing, and reading into an
            /// object that already holds items appends to them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _passiveSkillLvls = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"passiveSkillLvls", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> passiveSkillLvls
            {
                get { return _passiveSkillLvls; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
