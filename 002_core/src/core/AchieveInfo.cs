#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class AchieveInfo
    {
        /// <summary>
        /// The contract name data is what schema tools report. On the wire only the tag number in
        /// each ProtoMember counts, so tags must stay fixed, while the C# property names can change
        /// without breaking peers.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _completeCount = default(int);
            /// <summary>
            /// TwosComplement writes a plain varint. For example, completeCount = 5 becomes key
            /// 0x08 (tag 1 shifted left by 3, wire type 0) followed by 0x05, which is two bytes; a
            /// negative value takes ten bytes. A value equal to the DefaultValue, here 0, is left
            /// out of the output and reads back as 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"completeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int completeCount
            {
                get { return _completeCount; }
                set { _completeCount = value; }
            }
            private int _extendArgument3 = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"extendArgument3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int extendArgument3
            {
                get { return _extendArgument3; }
                set { _extendArgument3 = value; }
            }
            private int _achieveId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"achieveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieveId
            {
                get { return _achieveId; }
                set { _achieveId = value; }
            }
            private int _isCompleted = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isCompleted", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int isCompleted
            {
                get { return _isCompleted; }
                set { _isCompleted = value; }
            }
            private int _achieveCount = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"achieveCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieveCount
            {
                get { return _achieveCount; }
                set { _achieveCount = value; }
            }
            /// <summary>
            /// protobuf-net keeps fields whose tags this class does not declare in this slot and
            /// writes them back on re-serialization. The slot is created only when
            /// GetExtensionObject is called with createIfMissing true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
