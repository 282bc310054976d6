#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitFight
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
            /// res and star are ints sent as plain varints, so a value of -1 takes ten bytes. A
            /// value of 3 is written as 10 03 for res and 18 03 for star.
            /// </summary>
            private int _res = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int res
            {
                get { return _res; }
                set { _res = value; }
            }
            private int _star = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }
            private int _time = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int time
            {
                get { return _time; }
                set { _time = value; }
            }
            /// <summary>
            /// This is repeated int field 5, written one element at a time with key 0x28. Make
            /// copies whatever the caller passes, and an empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _placeholder = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(5, Name=@"placeholder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> placeholder
            {
                get { return _placeholder; }
            }
            /// <summary>
            /// Each FightCheck.data is serialized by its own contract and written as a
            /// length-prefixed sub-message under key 0x32 (field 6, wire type 2).
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            /// <summary>
            /// teams holds long values, each written with its own 0x38 key. The order is kept as
            /// given.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _teams = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(7, Name=@"teams", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> teams
            {
                get { return _teams; }
            }
            /// <summary>
            /// bossId and bossHp are fields 8 and 9. Because of DefaultValue, a fight sent with
            /// both at 0 carries no boss data at all.
            /// </summary>
            private int _bossId = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"bossId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossId
            {
                get { return _bossId; }
                set { _bossId = value; }
            }
            private int _bossHp = default(int);
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"bossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossHp
            {
                get { return _bossHp; }
                set { _bossHp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0510_CommitFight
    {
        public static NetworkPacket Make(int _levelID, int _res, int _star, int _time, global::System.Collections.Generic.List<int> _placeholder, global::System.Collections.Generic.List<core.FightCheck.data> _checks, global::System.Collections.Generic.List<long> _teams, int _bossId, int _bossHp)
        {
            C_CommitFight.data body = new C_CommitFight.data();
            body.levelID = _levelID;
            body.res = _res;
            body.star = _star;
            body.time = _time;
            // The three AddRange calls copy elements, so later edits to the caller's lists do not
            // reach the body. The FightCheck.data items are still shared references, though, so
            // changing one of them shows through the body. A null list throws
            // ArgumentNullException before any packet is created.
            body.placeholder.AddRange(_placeholder);
            body.checks.AddRange(_checks);
            body.teams.AddRange(_teams);
            body.bossId = _bossId;
            body.bossHp = _bossHp;
            return NetworkPacket.Create(0x05, 0x10, body);
        }
    }
}
