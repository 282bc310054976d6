/*
 * Declares c2g.S_TreasureHuntSubmit.data, a protobuf-net message with five optional scalar fields:
 * a GeneralErrorResult enum and four ints. Each property is read or written independently by its
 * field number. The outer pt constant is not part of the serialized data.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TreasureHuntSubmit
    {
        /// <summary>
        /// A const outside the contract, so protobuf-net never serializes it.
        /// </summary>
        public const int pt = 0x97;

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum goes out as a varint of its underlying value. When it equals
            /// default(GeneralErrorResult), the enum's zero value, it is omitted, and a reader gets
            /// that zero value back.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private int _opType = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"opType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int opType
            {
                get { return _opType; }
                set { _opType = value; }
            }
            /// <summary>
            /// Field 3 is a single int, not a repeated field. If field 3 appears more than once on
            /// the wire, the last value read wins.
            /// </summary>
            private int _itemList = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int itemList
            {
                get { return _itemList; }
                set { _itemList = value; }
            }
            /// <summary>
            /// freeNum and huntNum, like opType, are left off the wire when 0 and read back as 0
            /// when missing.
            /// </summary>
            private int _freeNum = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"freeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int freeNum
            {
                get { return _freeNum; }
                set { _freeNum = value; }
            }
            private int _huntNum = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"huntNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int huntNum
            {
                get { return _huntNum; }
                set { _huntNum = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
