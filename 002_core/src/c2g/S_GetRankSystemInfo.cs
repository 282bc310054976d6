/*
 * Reply describing one ranking as a protobuf-net message. Tag 1 holds a rank-system type, and tags
 * 2 and 3 hold two lists of the same record type. The type is omitted when it equals the enum's
 * zero member. The lists stay separate on the wire, so an entry sent in one is never mixed into
 * the other. Unknown tags go to the extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetRankSystemInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The type is written as its integer value in a varint. An absent tag reads back as
            /// the enum's zero member.
            /// </summary>
            private core.ProtoEnum.RankSystemType _type = default(core.ProtoEnum.RankSystemType);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RankSystemType))]
            public core.ProtoEnum.RankSystemType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// Tag 2 is a repeated sub-message list that is never null and getter-only. Decoded
            /// entries are appended in wire order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankSystemInfo.data> _rankList = new global::System.Collections.Generic.List<core.RankSystemInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankSystemInfo.data> rankList
            {
                get { return _rankList; }
            }
            /// <summary>
            /// Tag 3 uses the same record type as rankList, but it is filled and read on its own.
            /// The same record may appear in both lists, since nothing here checks for that.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RankSystemInfo.data> _playerList = new global::System.Collections.Generic.List<core.RankSystemInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"playerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RankSystemInfo.data> playerList
            {
                get { return _playerList; }
            }
            /// <summary>
            /// Store for unknown tags, created on demand.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
