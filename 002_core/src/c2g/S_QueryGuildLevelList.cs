/*
 * Pairs a dungeon id with the guild level records under it, as a protobuf-net message with the id
 * at tag 1 and the records repeated at tag 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryGuildLevelList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _dungeonId = 0;
            /// <summary>
            /// Written as a plain varint after key byte 0x08; an id of 300 takes two bytes, 0xAC
            /// 0x02.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dungeonId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int dungeonId
            {
                get { return _dungeonId; }
                set { _dungeonId = value; }
            }
            /// <summary>
            /// Readonly list, so levels are added in place; each one goes out after key byte 0x12.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GuildLevelInfo.data> _levelList = new global::System.Collections.Generic.List<core.GuildLevelInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"levelList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuildLevelInfo.data> levelList
            {
                get { return _levelList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
