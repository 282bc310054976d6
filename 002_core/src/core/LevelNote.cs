/*
 * Describes one note left on a level as a protobuf-net message: an id and an agree count as
 * varints, the content and player name as length-prefixed strings, and a 64-bit time. The strings
 * start empty rather than null, so a reader that finds them absent still gets a non-null value.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LevelNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _noteId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"noteId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int noteId
            {
                get { return _noteId; }
                set { _noteId = value; }
            }
            private int _agreeNum = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"agreeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int agreeNum
            {
                get { return _agreeNum; }
                set { _agreeNum = value; }
            }
            /// <summary>
            /// Field 3 is written as tag byte 1A, then the UTF-8 byte length, then the bytes. An
            /// empty content written to the wire is just 1A 00.
            /// </summary>
            private string _content = string.Empty;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string content
            {
                get { return _content; }
                set { _content = value; }
            }
            private string _playerName = string.Empty;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string playerName
            {
                get { return _playerName; }
                set { _playerName = value; }
            }
            private long _time = 0;
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long time
            {
                get { return _time; }
                set { _time = value; }
            }

            /// <summary>
            /// Keeps fields whose numbers this class does not declare, so they survive a read and
            /// re-write. GetExtensionObject creates this store only when createIfMissing is true
            /// and otherwise returns it as it stands.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
