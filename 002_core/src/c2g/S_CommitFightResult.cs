/*
 * Carries a prize list, a donation amount, two progress values and an enum result in a
 * protobuf-net contract. Every scalar defaults to zero, so only the non-zero ones reach the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CommitFightResult
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Read-only and never null; each tag 1 element read is appended to it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightPrize.data> _plst = new global::System.Collections.Generic.List<core.FightPrize.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"plst", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightPrize.data> plst
            {
                get { return _plst; }
            }
            private int _donate = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"donate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int donate
            {
                get { return _donate; }
                set { _donate = value; }
            }
            /// <summary>
            /// This and curProgress are independent fields. Nothing here orders them or limits
            /// their difference, so any comparison is up to the reader.
            /// </summary>
            private int _oldProgress = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"oldProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int oldProgress
            {
                get { return _oldProgress; }
                set { _oldProgress = value; }
            }
            private int _curProgress = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"curProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curProgress
            {
                get { return _curProgress; }
                set { _curProgress = value; }
            }
            /// <summary>
            /// The enum travels as its underlying integer at tag 5, with key byte 0x28; its zero
            /// member is the default and is not written.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
