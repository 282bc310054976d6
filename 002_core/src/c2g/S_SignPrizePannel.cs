/*
 * Describes a panel as a protobuf-net message named "data" with seven fields: two int time bounds
 * (beginTime and endTime), a string title, an int status, a repeated list of core.UniformItem.data
 * (itemList), and a second int pair (rewardGetBegin and rewardGetEnd). Scalar fields are omitted
 * while they hold 0 or "", and the list contributes one entry per item.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_SignPrizePannel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// beginTime and endTime are int, not long, so any value they carry must fit in 32
            /// bits. Each is a varint, under tags 1 and 2.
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
            /// <summary>
            /// title starts as "", which is also its declared default. An empty title is therefore
            /// not written, and readers get "" rather than null when tag 3 is missing.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private int _status = default(int);
            /// <summary>
            /// status is tag 4 (tag byte 0x20). A status of 2 encodes as 0x20 0x02, while 0 is left
            /// out and reads back as 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// Each item is a length-delimited sub-message under tag 5 (tag byte 0x2A), kept in
            /// list order. The list has no setter, so decoding appends to this instance.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            private int _rewardGetBegin = default(int);
            /// <summary>
            /// rewardGetBegin and rewardGetEnd follow as tags 6 and 7, with the same int varint
            /// rules as beginTime and endTime.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rewardGetBegin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardGetBegin
            {
                get { return _rewardGetBegin; }
                set { _rewardGetBegin = value; }
            }
            private int _rewardGetEnd = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rewardGetEnd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardGetEnd
            {
                get { return _rewardGetEnd; }
                set { _rewardGetEnd = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
