#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildJoinInfo
    {
        /// <summary>
        /// The bytes on the wire carry only tag numbers, never member names. Renaming the class or
        /// a property therefore leaves bytes already written readable, while renumbering a tag
        /// breaks compatibility with them.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// TwosComplement writes sid as a plain varint. For example, 300 becomes key byte 0x08
            /// (tag 1, wire type 0) followed by 0xAC 0x02. Any negative value takes ten bytes
            /// because it is sign-extended to 64 bits.
            /// </summary>
            private long _sid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            /// <summary>
            /// Strings go out as length-prefixed UTF-8 under wire type 2. When tag 2 is missing
            /// from the input, the reader keeps string.Empty from this initializer rather than
            /// null.
            /// </summary>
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
            private int _level = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private string _desc = string.Empty;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string desc
            {
                get { return _desc; }
                set { _desc = value; }
            }
            private int _memberCnt = 0;
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"memberCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int memberCnt
            {
                get { return _memberCnt; }
                set { _memberCnt = value; }
            }
            private string _masterName = string.Empty;
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"masterName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string masterName
            {
                get { return _masterName; }
                set { _masterName = value; }
            }
            /// <summary>
            /// A bool is encoded as a varint holding 0 or 1.
            /// </summary>
            private bool _hasRequest = false;
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hasRequest", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool hasRequest
            {
                get { return _hasRequest; }
                set { _hasRequest = value; }
            }

            /// <summary>
            /// Holds tags this contract does not declare, so a message from a newer schema keeps
            /// those fields through a deserialize and serialize. The explicit GetExtensionObject
            /// creates the store only when createIfMissing is true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
