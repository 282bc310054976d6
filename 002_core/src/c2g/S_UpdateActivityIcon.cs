/*
 * Declares c2g.S_UpdateActivityIcon.data, a protobuf-net message with four optional fields: an
 * int, an IconShowType enum, a second int and a bool. Each field equal to its zero default is
 * omitted on write and restored as that default on read. An empty body therefore decodes to 0, the
 * enum's zero value, 0 and false.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateActivityIcon
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1 is a plain varint. A 0 is not sent, and a negative value takes ten bytes.
            /// </summary>
            private int _activity = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            /// <summary>
            /// The enum is written as a varint of its underlying value. Its zero value is omitted,
            /// and it is also the value a reader gets when field 2 is missing.
            /// </summary>
            private core.ProtoEnum.IconShowType _showType = default(core.ProtoEnum.IconShowType);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"showType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.IconShowType))]
            public core.ProtoEnum.IconShowType showType
            {
                get { return _showType; }
                set { _showType = value; }
            }
            private int _todoType = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"todoType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int todoType
            {
                get { return _todoType; }
                set { _todoType = value; }
            }
            /// <summary>
            /// Field 4 is a varint of 0 or 1. false is never written, so a missing field reads as
            /// false.
            /// </summary>
            private bool _hasTodo = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hasTodo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool hasTodo
            {
                get { return _hasTodo; }
                set { _hasTodo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
