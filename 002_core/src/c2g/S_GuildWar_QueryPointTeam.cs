/*
 * Describes a reply with a result code, an id, a revive count and a list of teams. Each pointTeam
 * entry pairs a position and power with a nested plunderTeam taken from
 * S_GuildWar_BeginPlunderFight. data holds the list and pointTeam defines its items, so decoding
 * fills data first and then builds one pointTeam for each repeated field 4 entry.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_QueryPointTeam
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// There is no initializer or DefaultValue here, but the field still starts at the
            /// enum's zero value as any C# field does. A reply without field 1 therefore reads as
            /// that member.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private int _id = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private int _reviveAmount = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"reviveAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int reviveAmount
            {
                get { return _reviveAmount; }
                set { _reviveAmount = value; }
            }
            /// <summary>
            /// Elements are nested pointTeam messages written one by one under field 4. They are
            /// appended in order on decode, so duplicates are kept.
            /// </summary>
            private readonly global::System.Collections.Generic.List<c2g.S_GuildWar_QueryPointTeam.pointTeam> _teamList = new global::System.Collections.Generic.List<c2g.S_GuildWar_QueryPointTeam.pointTeam>();
            [global::ProtoBuf.ProtoMember(4, Name=@"teamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<c2g.S_GuildWar_QueryPointTeam.pointTeam> teamList
            {
                get { return _teamList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Declared inside S_GuildWar_QueryPointTeam, so data refers to it by its full name.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"pointTeam")]
        public class pointTeam : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// position and power are independent varints, and a zero in either is left out when
            /// sending.
            /// </summary>
            private int _position = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int position
            {
                get { return _position; }
                set { _position = value; }
            }
            private int _power = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int power
            {
                get { return _power; }
                set { _power = value; }
            }
            /// <summary>
            /// Null until field 3 is read. A null team is not written, so code reading this must
            /// allow for null.
            /// </summary>
            private c2g.S_GuildWar_BeginPlunderFight.plunderTeam _team = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"team", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildWar_BeginPlunderFight.plunderTeam team
            {
                get { return _team; }
                set { _team = value; }
            }
            /// <summary>
            /// Holds unknown fields per team entry, separate from the outer message's store.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
