/*
 * Defines the protobuf-net message data combining one nested FGActivityInfo.data at field 1 with
 * three repeated fields: rankRewards (2) and dpsRewards (3), both of RankAward.data, and
 * specialRewards (4) of SpecialReward.data. Since rankRewards and dpsRewards share an element
 * type, renumbering either changes which list a reader fills.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_FlameGoldPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null by default; when field 1 is absent on the wire it stays null, so callers must
            /// test it before use.
            /// </summary>
            private core.FGActivityInfo.data _info = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.FGActivityInfo.data info
            {
                get { return _info; }
                set { _info = value; }
            }
            /// <summary>
            /// Each list is readonly and pre-created, so it is never null; protobuf-net appends to
            /// it during deserialization and writes one tagged record per element, with nothing
            /// written for an empty list.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankAward.data> _rankRewards = new global::System.Collections.Generic.List<core.RankAward.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"rankRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankAward.data> rankRewards
            {
                get { return _rankRewards; }
            }
            private readonly global::System.Collections.Generic.List<core.RankAward.data> _dpsRewards = new global::System.Collections.Generic.List<core.RankAward.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"dpsRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankAward.data> dpsRewards
            {
                get { return _dpsRewards; }
            }
            private readonly global::System.Collections.Generic.List<core.SpecialReward.data> _specialRewards = new global::System.Collections.Generic.List<core.SpecialReward.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"specialRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.SpecialReward.data> specialRewards
            {
                get { return _specialRewards; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
