/*
 * Declares a protobuf-net message with five fields: a core.ProtoEnum.GeneralErrorResult in field
 * 1, the repeated int list gridNos in field 2, the bool isTen in field 3, and the ints freeNum and
 * awards in fields 4 and 5. Each scalar has a DefaultValue equal to its initializer. As a result,
 * zero, false and the enum default are omitted when written and are restored by the initializers
 * when read.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CrystalDraw
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private readonly global::System.Collections.Generic.List<int> _gridNos = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// No IsPacked is set, so each int goes out as its own field-2 entry. The list is never
            /// replaced, only appended to during decoding, so merging a second payload into the
            /// same instance keeps the earlier numbers.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name=@"gridNos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> gridNos
            {
                get { return _gridNos; }
            }
            private bool _isTen = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isTen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isTen
            {
                get { return _isTen; }
                set { _isTen = value; }
            }
            private int _freeNum = default(int);
            /// <summary>
            /// Negative values are allowed, but as TwosComplement varints they are sign-extended.
            /// For example, -1 takes ten bytes on the wire while 1 takes one.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"freeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int freeNum
            {
                get { return _freeNum; }
                set { _freeNum = value; }
            }
            private int _awards = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"awards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int awards
            {
                get { return _awards; }
                set { _awards = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
