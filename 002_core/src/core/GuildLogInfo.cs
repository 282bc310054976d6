/*
 * Defines a protobuf-net message, nested as data in the GuildLogInfo wrapper, that pairs an int
 * time (tag 1, varint) with a log string (tag 2, length-prefixed UTF-8). Both properties only
 * store their values. An absent tag leaves 0 or string.Empty from the field initializers.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildLogInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _time = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int time
            {
                get { return _time; }
                set { _time = value; }
            }
            private string _log = string.Empty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"log", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string log
            {
                get { return _log; }
                set { _log = value; }
            }

            /// <summary>
            /// Stores tags this class does not declare, so they are written back out unchanged.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
