/*
 * Sends one stronghold record wrapped in data, while strongHold defines the record itself. The
 * record has nine optional fields covering ids, numeric state, the owner guild, a list of
 * signed-up guild ids and a nested challenger. The same strongHold class forms the items of
 * S_GuildWar_QueryAllStrongHoldList, so a change to its field numbers changes both messages.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_UpdateStrongHoldInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null when the message arrived without field 1, and a null value is not written.
            /// </summary>
            private c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold _holdInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"holdInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold holdInfo
            {
                get { return _holdInfo; }
                set { _holdInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// The shared record type. Every scalar starts at zero or empty and is omitted when left at
        /// that value.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"strongHold")]
        public class strongHold : global::ProtoBuf.IExtensible
        {
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private int _quality = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int quality
            {
                get { return _quality; }
                set { _quality = value; }
            }
            private int _state = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            /// <summary>
            /// A long id sent as a varint. A value of 0 is omitted, and any positive id up to 127
            /// fits in one byte after tag 0x20.
            /// </summary>
            private long _guildID = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"guildID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long guildID
            {
                get { return _guildID; }
                set { _guildID = value; }
            }
            /// <summary>
            /// Starts non-null, so reading it before decoding, or after a message without field 5,
            /// gives a string rather than null.
            /// </summary>
            private string _ownerGuildName = string.Empty;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ownerGuildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string ownerGuildName
            {
                get { return _ownerGuildName; }
                set { _ownerGuildName = value; }
            }
            private int _serverId = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            /// <summary>
            /// Repeated long values, not packed. Each id gets its own tag byte 0x38 (7 &lt;&lt; 3 |
            /// 0) and varint, and duplicates are kept as sent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _signGuildList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(7, Name=@"signGuildList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> signGuildList
            {
                get { return _signGuildList; }
            }
            private int _garrisonCount = 0;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"garrisonCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int garrisonCount
            {
                get { return _garrisonCount; }
                set { _garrisonCount = value; }
            }
            /// <summary>
            /// A nested arena player record, null unless field 9 was present.
            /// </summary>
            private core.ArenaPlayerInfo.data _challenger = null;
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"challenger", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.ArenaPlayerInfo.data challenger
            {
                get { return _challenger; }
                set { _challenger = value; }
            }
            /// <summary>
            /// Keeps unknown fields per stronghold record so they pass through a re-encode.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
