/*
 * Declares a protobuf-net message with a title string and two long values, beginTime and endTime,
 * as fields 1 to 3. Nothing in this type relates the two longs or fixes their unit, so any
 * ordering between them is up to the code that fills them.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GroupBuyingPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// An empty title equals the DefaultValue and is not written. A non-empty title is sent
            /// as length-prefixed UTF-8 under tag byte 0x0A.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            private long _beginTime = default(long);
            /// <summary>
            /// Zero is omitted, and a negative value costs ten bytes as a two's-complement varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private long _endTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
