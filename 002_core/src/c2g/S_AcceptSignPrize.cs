/*
 * Carries a GeneralErrorResult, ret, as protobuf field 1, with its zero value declared as the
 * default.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AcceptSignPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            /// <summary>
            /// Since the zero value is the declared default, it is left off the wire. A nonzero ret
            /// such as 2 encodes as 0x08 0x02, two bytes for the whole message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
