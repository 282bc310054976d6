/*
 * Protobuf-net message contract with an error-result enum, two integers and a repeated integer
 * list, numbered 1 to 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_SweepTrialLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A default-valued enum result is omitted on write, so receivers see the zero member
            /// when field 1 is missing.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// Plain 32-bit varint; 0 is both the default and what an absent field 2 reads as.
            /// </summary>
            private int _trialTypeId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"trialTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int trialTypeId
            {
                get { return _trialTypeId; }
                set { _trialTypeId = value; }
            }
            /// <summary>
            /// totalReward is its own field 3 and is not computed from prizeList; the two are set
            /// independently by whoever builds the message.
            /// </summary>
            private int _totalReward = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"totalReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int totalReward
            {
                get { return _totalReward; }
                set { _totalReward = value; }
            }
            /// <summary>
            /// This repeated int is unpacked, so each entry is tagged separately, and an empty list
            /// adds no bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _prizeList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"prizeList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> prizeList
            {
                get { return _prizeList; }
            }
            /// <summary>
            /// Used by ProtoBuf.Extensible to round-trip fields this contract lacks.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
