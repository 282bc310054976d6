#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_Kickout
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.KickOutType _ko = default(core.ProtoEnum.KickOutType);
            /// <summary>
            /// The enum travels as its integer value under tag 1; a value equal to the DefaultValue
            /// is left off the wire, and a missing field reads back as that default.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ko", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.KickOutType))]
            public core.ProtoEnum.KickOutType ko
            {
                get { return _ko; }
                set { _ko = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
