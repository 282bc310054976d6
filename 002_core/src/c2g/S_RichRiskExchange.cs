/*
 * Defines the protobuf-net message S_RichRiskExchange.data: a core.ProtoEnum.RichRiskResult rslt
 * in field 1 and an int exchangeID in field 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RichRiskExchange
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Written as a varint of the enum's number only when it differs from the zero member.
            /// </summary>
            private core.ProtoEnum.RichRiskResult _rslt = default(core.ProtoEnum.RichRiskResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rslt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RichRiskResult))]
            public core.ProtoEnum.RichRiskResult rslt
            {
                get { return _rslt; }
                set { _rslt = value; }
            }
            /// <summary>
            /// An id of 0 is not sent, so a reader cannot tell an exchangeID of 0 from an absent
            /// field; the value is stored without any check against known ids.
            /// </summary>
            private int _exchangeID = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"exchangeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exchangeID
            {
                get { return _exchangeID; }
                set { _exchangeID = value; }
            }
            /// <summary>
            /// Unknown-field store used by protobuf-net so that re-encoding a decoded message keeps
            /// fields this contract does not declare.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
