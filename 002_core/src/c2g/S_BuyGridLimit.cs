#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_BuyGridLimit
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.SettingResult _ret = default(core.ProtoEnum.SettingResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.SettingResult))]
            public core.ProtoEnum.SettingResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// Both enum fields use TwosComplement, so each travels as its plain integer varint. A
            /// type whose value is 2 is written as 0x10 0x02, and the zero value matches
            /// DefaultValue and is omitted.
            /// </summary>
            private core.ProtoEnum.SettingType _type = default(core.ProtoEnum.SettingType);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.SettingType))]
            public core.ProtoEnum.SettingType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// A buyNum of 1 goes out as 0x18 0x01, and zero is not written.
            /// </summary>
            private int _buyNum = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buyNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyNum
            {
                get { return _buyNum; }
                set { _buyNum = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
