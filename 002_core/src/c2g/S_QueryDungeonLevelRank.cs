/*
 * Defines a ranking message that pairs a levelId with a list of core.ArenaPlayerInfo.data rows, as
 * protobuf fields 1 and 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryDungeonLevelRank
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// levelId is a varint at field 1, initialised to 0. Unlike the scalar fields in the
            /// neighbouring messages, it carries no DefaultValue attribute.
            /// </summary>
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// Rows keep their insertion order on the wire. Each is written as a length-prefixed
            /// block under tag 0x12.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> _rankList = new global::System.Collections.Generic.List<core.ArenaPlayerInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"rankList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ArenaPlayerInfo.data> rankList
            {
                get { return _rankList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
