/*
 * Describes one server entry as a protobuf-net message: an int id, four strings for name, number,
 * address and port, two enum states, and a 64-bit openTime. Scalars equal to their default (0, the
 * empty string, or the enum's zero value) are left off the wire. Enums go out as the varint of
 * their underlying number. Unknown tags are kept in the extension store and written back out.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class ServerInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// An empty string is the default for each string field here, so a server with no name
            /// writes nothing for tag 2 and reads back as empty.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// number is a string separate from the int id, so the two can differ and nothing here
            /// checks that one matches the other.
            /// </summary>
            private string _number = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"number", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string number
            {
                get { return _number; }
                set { _number = value; }
            }
            private string _ip = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ip", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string ip
            {
                get { return _ip; }
                set { _ip = value; }
            }
            /// <summary>
            /// The port is held as text, so no numeric or range check is made here, and an empty
            /// port is omitted on write.
            /// </summary>
            private string _port = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"port", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string port
            {
                get { return _port; }
                set { _port = value; }
            }
            /// <summary>
            /// The enum's zero value is the default, so a server whose status is that value writes
            /// no tag 6 and a message without tag 6 reads back as that value.
            /// </summary>
            private core.ProtoEnum.ServerStatus _status = default(core.ProtoEnum.ServerStatus);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.ServerStatus))]
            public core.ProtoEnum.ServerStatus status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// load follows the same rule as status: it is written as the varint of its underlying
            /// number, and the zero value is omitted.
            /// </summary>
            private core.ProtoEnum.ServerLoadState _load = default(core.ProtoEnum.ServerLoadState);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"load", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.ServerLoadState))]
            public core.ProtoEnum.ServerLoadState load
            {
                get { return _load; }
                set { _load = value; }
            }
            /// <summary>
            /// openTime is a 64-bit varint, so large values still fit, while a negative one takes
            /// ten bytes; the unit is not fixed here.
            /// </summary>
            private long _openTime = default(long);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"openTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long openTime
            {
                get { return _openTime; }
                set { _openTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
