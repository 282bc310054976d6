/*
 * Defines a protobuf-net message, nested as data in the GuildRequestInfo wrapper, with six
 * optional fields: a long cid, a string name and four int values. Tags 1 to 3 match
 * GuildMemberInfo.data in name and type, but the rest do not line up. Here lv is at tag 4, and
 * vipLevel and fightPower sit at tags 5 and 6 rather than 6 and 7. Bytes of one type decoded as
 * the other would put values in the wrong members. Properties only store values.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildRequestInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A reader that finds tag 1 missing leaves cid at 0 from this initializer.
            /// </summary>
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private string _name = string.Empty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            private int _icon = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int icon
            {
                get { return _icon; }
                set { _icon = value; }
            }
            /// <summary>
            /// lv is written under tag 4 as a varint with key byte 0x20, from (4 &lt;&lt; 3) | 0.
            /// </summary>
            private int _lv = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int lv
            {
                get { return _lv; }
                set { _lv = value; }
            }
            private int _vipLevel = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"vipLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int vipLevel
            {
                get { return _vipLevel; }
                set { _vipLevel = value; }
            }
            private int _fightPower = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int fightPower
            {
                get { return _fightPower; }
                set { _fightPower = value; }
            }

            /// <summary>
            /// Keeps undeclared tags across a read-then-write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
