/*
 * Describes an activity state message in protobuf fields 1 to 6: an isOpen flag, a beginDay and
 * endDay pair, a title string, a consumeValues total and a list of core.ConsumeActivityInfo.data
 * entries. All scalar fields are optional and left off the wire at their defaults. A message with
 * isOpen false and nothing else set therefore encodes to zero bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryComsumeActivity
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// isOpen false is the default and is omitted. True is written as 0x08 0x01.
            /// </summary>
            private bool _isOpen = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isOpen
            {
                get { return _isOpen; }
                set { _isOpen = value; }
            }
            /// <summary>
            /// beginDay and endDay are independent ints. Nothing here checks that beginDay is not
            /// after endDay, so any ordering rule must be kept by whoever fills or reads them.
            /// </summary>
            private int _beginDay = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"beginDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginDay
            {
                get { return _beginDay; }
                set { _beginDay = value; }
            }
            private int _endDay = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"endDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endDay
            {
                get { return _endDay; }
                set { _endDay = value; }
            }
            /// <summary>
            /// title is a length-prefixed UTF-8 string under tag 0x22. It is skipped when it equals
            /// its declared default.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            /// <summary>
            /// consumeValues is a signed 32-bit varint, so totals above int.MaxValue cannot be held
            /// here.
            /// </summary>
            private int _consumeValues = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"consumeValues", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int consumeValues
            {
                get { return _consumeValues; }
                set { _consumeValues = value; }
            }
            /// <summary>
            /// Each activity entry at field 6 is a separate sub-message with tag 0x32.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.ConsumeActivityInfo.data> _activityList = new global::System.Collections.Generic.List<core.ConsumeActivityInfo.data>();
            [global::ProtoBuf.ProtoMember(6, Name=@"activityList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.ConsumeActivityInfo.data> activityList
            {
                get { return _activityList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
