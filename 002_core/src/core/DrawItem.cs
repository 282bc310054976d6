/*
 * Describes a protobuf-net message with three optional varint integers, an optional nested
 * core.UniformItem.data at tag 4 and a bool at tag 5. The nested item travels as a
 * length-delimited submessage, so a non-null but empty item still emits its key and a zero length,
 * while a null one emits nothing.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class DrawItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _gridNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gridNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gridNo
            {
                get { return _gridNo; }
                set { _gridNo = value; }
            }
            private int _pondNum = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pondNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pondNum
            {
                get { return _pondNum; }
                set { _pondNum = value; }
            }
            private int _state = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            /// <summary>
            /// Null by default and absent from the stream while null, so callers must null-check
            /// after decoding a sender that left tag 4 out; its key is (4 &lt;&lt; 3) | 2 = 34.
            /// </summary>
            private core.UniformItem.data _item = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"item", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.UniformItem.data item
            {
                get { return _item; }
                set { _item = value; }
            }
            /// <summary>
            /// Encoded as a varint 0 or 1; with a default of false, only true is written, as key
            /// byte 40 followed by one value byte.
            /// </summary>
            private bool _isFullPond = default(bool);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isFullPond", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isFullPond
            {
                get { return _isFullPond; }
                set { _isFullPond = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
