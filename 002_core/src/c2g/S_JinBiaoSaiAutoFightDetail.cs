/*
 * Defines a protobuf reply that pairs a general error result with a repeated list of fight record
 * messages and two repeated integer reward lists. The three lists are read-only properties over
 * fields set up at construction, so a consumer always gets a list, empty when the sender wrote
 * none.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_JinBiaoSaiAutoFightDetail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Records are nested messages in field 2, each written as its own length-prefixed
            /// entry in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.JinBiaoSai.fightRecordInfo> _records = new global::System.Collections.Generic.List<core.JinBiaoSai.fightRecordInfo>();
            [global::ProtoBuf.ProtoMember(2, Name=@"records", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.JinBiaoSai.fightRecordInfo> records
            {
                get { return _records; }
            }
            /// <summary>
            /// Each integer of field 3 is written as its own tagged varint, since the member is not
            /// marked packed.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _joinReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"joinReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> joinReward
            {
                get { return _joinReward; }
            }
            /// <summary>
            /// Field 4 follows the same rules as joinReward; the two lists are separate and nothing
            /// here ties their lengths together.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _rankReward = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"rankReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> rankReward
            {
                get { return _rankReward; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
