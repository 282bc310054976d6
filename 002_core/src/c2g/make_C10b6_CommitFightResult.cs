/*
 * Builds a message with two scalars and three repeated fields: levelID and mercenarySid as fields
 * 1 and 2, a list of longs in teams, and lists of core.FightCheck.data and
 * core.GuildLevelInfo.mobInfo items. Make sets the scalars, copies each caller list into the
 * body's own list and passes the body to NetworkPacket.Create with codes 0x10 and 0xb6. The list
 * members expose only getters, so their contents come from AddRange rather than assignment.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitFightResult
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelID
            {
                get { return _levelID; }
                set { _levelID = value; }
            }
            /// <summary>
            /// Both scalars have a zero DefaultValue, so a 0 is left out of the output and read
            /// back as 0.
            /// </summary>
            private long _mercenarySid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mercenarySid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long mercenarySid
            {
                get { return _mercenarySid; }
                set { _mercenarySid = value; }
            }
            /// <summary>
            /// Readonly and created up front so the getter never returns null; protobuf-net fills a
            /// getter-only list like this by adding to it when reading.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _teams = new global::System.Collections.Generic.List<long>();
            /// <summary>
            /// IsPacked is not set, so each long is written as its own tagged varint, and an empty
            /// list writes nothing at all.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, Name=@"teams", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> teams
            {
                get { return _teams; }
            }
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            /// <summary>
            /// Each element is written as a nested message under field 4; the element type's own
            /// contract decides its contents.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private readonly global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo> _info = new global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo>();
            [global::ProtoBuf.ProtoMember(5, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo> info
            {
                get { return _info; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C10b6_CommitFightResult
    {
        public static NetworkPacket Make(int _levelID, long _mercenarySid, global::System.Collections.Generic.List<long> _teams, global::System.Collections.Generic.List<core.FightCheck.data> _checks, global::System.Collections.Generic.List<core.GuildLevelInfo.mobInfo> _info)
        {
            C_CommitFightResult.data body = new C_CommitFightResult.data();
            body.levelID = _levelID;
            body.mercenarySid = _mercenarySid;
            // AddRange copies the elements, so later adds or removes on the caller's list do not
            // reach the body. A null list makes AddRange throw ArgumentNullException before
            // NetworkPacket.Create is reached.
            body.teams.AddRange(_teams);
            body.checks.AddRange(_checks);
            body.info.AddRange(_info);
            return NetworkPacket.Create(0x10, 0xb6, body);
        }
    }
}
