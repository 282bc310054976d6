#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class ActivityRankPlayer
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            /// <summary>
            /// Strings use wire type 2 with a UTF-8 length prefix. For example, name = "abc" is
            /// written as key 0x12, then length 0x03, then the three bytes. The field starts as the
            /// empty string rather than null, so a fresh or partly filled message returns "" here
            /// unless a caller assigns null.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _icon = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            private int _rank = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            /// <summary>
            /// score is a long while rank and fightPower are ints. A score beyond int range
            /// survives the round trip, but a fightPower above 2147483647 cannot be stored.
            /// </summary>
            private long _score = default(long);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long score
            {
                get { return _score; }
                set { _score = value; }
            }
            private int _teamLv = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"teamLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamLv
            {
                get { return _teamLv; }
                set { _teamLv = value; }
            }
            private int _fightPower = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }
            /// <summary>
            /// An empty guildName equals the DefaultValue and so is not written. A reader therefore
            /// cannot tell an empty guild name from one that was never sent.
            /// </summary>
            private string _guildName = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string guildName
            {
                get { return _guildName; }
                set { _guildName = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
