/*
 * Carries the outcome of one composite operation in a protobuf-net contract: two enums, an amount,
 * a success flag, two ids and two counts. Every field is optional and is left off the wire at its
 * default, so a reader sees zero, false or the zero enum member for anything not sent.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CompositeItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum is written as its integer at tag 1 (key 0x08); its zero member is never
            /// sent.
            /// </summary>
            private core.ProtoEnum.ItemCompositeResult _result = default(core.ProtoEnum.ItemCompositeResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.ItemCompositeResult))]
            public core.ProtoEnum.ItemCompositeResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _gold = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gold
            {
                get { return _gold; }
                set { _gold = value; }
            }
            /// <summary>
            /// Stored apart from result. Nothing in this class keeps success and result consistent
            /// with each other.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// A second enum at tag 4 (key 0x20) that follows the same zero-default rule as result.
            /// </summary>
            private core.ProtoEnum.ItemCompositeType _type = default(core.ProtoEnum.ItemCompositeType);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.ItemCompositeType))]
            public core.ProtoEnum.ItemCompositeType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// This id and failedobjid are separate tags. Both can be non-zero at once, since
            /// nothing here keeps them mutually exclusive.
            /// </summary>
            private int _successobjid = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"successobjid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int successobjid
            {
                get { return _successobjid; }
                set { _successobjid = value; }
            }
            private int _failedobjid = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"failedobjid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int failedobjid
            {
                get { return _failedobjid; }
                set { _failedobjid = value; }
            }
            /// <summary>
            /// This count and failedchip are plain ints omitted at zero; a negative value would
            /// take ten bytes on the wire.
            /// </summary>
            private int _chipnum = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"chipnum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int chipnum
            {
                get { return _chipnum; }
                set { _chipnum = value; }
            }
            private int _failedchip = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"failedchip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int failedchip
            {
                get { return _failedchip; }
                set { _failedchip = value; }
            }
            /// <summary>
            /// Holds fields with unknown tags so that a read followed by a write keeps them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
