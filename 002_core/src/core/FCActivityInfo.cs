/*
 * Holds activity info as a protobuf-net message with two integer fields and one string field,
 * tagged 1 to 3. The serializer reads and writes it through the public properties, and the only
 * state beyond the fields is the extension store that is created when first needed.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FCActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1 is written as a varint. With a DefaultValue of zero, a zero is left off the
            /// wire, and reading a message without tag 1 leaves this initializer's zero in place.
            /// </summary>
            private int _beginTime = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private string _activityName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"activityName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string activityName
            {
                get { return _activityName; }
                set { _activityName = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Tags the reader does not recognise are kept in extensionObject so they are written
            /// back out on reserialization. It is created only when createIfMissing is true.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
