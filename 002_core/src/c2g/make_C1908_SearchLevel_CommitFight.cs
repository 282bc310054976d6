/*
 * Builds the request sent with codes 0x19 and 0x08, combining three ints (palaceId, levelId,
 * remainHp) with three repeated fields: core.FightCheck.data messages, long team ids and
 * core.SearchLevelInfo.mobInfo messages. Make assigns the scalars, copies the elements of each
 * non-null list into the body's own getter-only lists, and passes the body to
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SearchLevel_CommitFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _palaceId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"palaceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int palaceId
            {
                get { return _palaceId; }
                set { _palaceId = value; }
            }
            private int _levelId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// Field 3; a remainHp of 0 equals the default and is omitted, so the receiver sees the
            /// same body as if the value had never been set.
            /// </summary>
            private int _remainHp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"remainHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remainHp
            {
                get { return _remainHp; }
                set { _remainHp = value; }
            }
            /// <summary>
            /// Each check is written as a length-prefixed nested message under tag 4, in list
            /// order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            /// <summary>
            /// Written unpacked: teams {3, 7} become the bytes 0x28 0x03 0x28 0x07, one tag and one
            /// varint per element.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _teams = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(5, Name=@"teams", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> teams
            {
                get { return _teams; }
            }
            /// <summary>
            /// The property is getter-only, but the list itself can still be changed, so code
            /// holding a body can add or clear mobs after Make returns.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo> _mobs = new global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo>();
            [global::ProtoBuf.ProtoMember(6, Name=@"mobs", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo> mobs
            {
                get { return _mobs; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1908_SearchLevel_CommitFight
    {
        /// <summary>
        /// Each list may be null or empty, and both yield no entries for that field; the three ints
        /// are copied unchecked.
        /// </summary>
        public static NetworkPacket Make(int _palaceId, int _levelId, int _remainHp, global::System.Collections.Generic.List<core.FightCheck.data> _checks, global::System.Collections.Generic.List<long> _teams, global::System.Collections.Generic.List<core.SearchLevelInfo.mobInfo> _mobs)
        {
            C_SearchLevel_CommitFight.data body = new C_SearchLevel_CommitFight.data();
            body.palaceId = _palaceId;
            body.levelId = _levelId;
            body.remainHp = _remainHp;
            // AddRange copies the references in the caller's list, so the caller's list object is
            // not kept, but the FightCheck.data instances themselves are shared with the body.
            if (_checks != null) body.checks.AddRange(_checks);
            if (_teams != null) body.teams.AddRange(_teams);
            if (_mobs != null) body.mobs.AddRange(_mobs);
            return NetworkPacket.Create(0x19, 0x08, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
