/*
 * Defines a protobuf-net message pairing two integers under tags 1 and 2, and a factory that
 * copies both arguments into a fresh body and wraps it with the code pair 0x05, 0x64. The shape
 * matches C_SelectElemLevelReward with one extra field, amount.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SelectElemLevelRewardEx
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _rewardId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardId
            {
                get { return _rewardId; }
                set { _rewardId = value; }
            }
            private int _amount = default(int);
            /// <summary>
            /// When amount is 0 protobuf-net omits tag 2 entirely, so the body for rewardId 7 and
            /// amount 0 is the same two bytes, 0x08 0x07, as a C_SelectElemLevelReward body
            /// carrying rewardId 7.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0564_SelectElemLevelRewardEx
    {
        public static NetworkPacket Make(int _rewardId, int _amount)
        {
            C_SelectElemLevelRewardEx.data body = new C_SelectElemLevelRewardEx.data();
            body.rewardId = _rewardId;
            body.amount = _amount;
            return NetworkPacket.Create(0x05, 0x64, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
