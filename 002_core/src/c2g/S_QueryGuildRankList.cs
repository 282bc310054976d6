/*
 * Carries an ordered list of guild records as a protobuf-net message with one repeated field;
 * position in the list is the only ordering the message itself holds.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryGuildRankList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Created once and never swapped out; deserializing into a reused instance adds to any
            /// guilds already present.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.GuildInfo.data> _guildList = new global::System.Collections.Generic.List<core.GuildInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"guildList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuildInfo.data> guildList
            {
                get { return _guildList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
