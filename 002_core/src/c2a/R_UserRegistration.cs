/*
 * Carries a RegUserResult as protobuf field 1 in the nested data class, defaulting to the enum's
 * zero value when the field is missing.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2a
{
    public class R_UserRegistration
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.RegUserResult _result = default(core.ProtoEnum.RegUserResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.RegUserResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Holds fields this class does not declare, so extra tags from a peer are kept and
            /// re-emitted rather than dropped.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
