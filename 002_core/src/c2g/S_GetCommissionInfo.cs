/*
 * Defines a protobuf-net message named data with a GeneralErrorResult ret at field 1 and an int
 * rewardNum at field 2, both optional varints.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetCommissionInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No initializer or DefaultValue attribute: the field starts at the enum's zero value,
            /// and whether that value is written is left to protobuf-net's implicit-zero-default
            /// setting; rewardNum below follows the same rule.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private int _rewardNum = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rewardNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rewardNum
            {
                get { return _rewardNum; }
                set { _rewardNum = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
