/*
 * Defines a protobuf-net message with one integer under tag 1 and a factory that sets it from its
 * argument and wraps the body with the code pair 0x05, 0x63.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SelectElemLevelReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _rewardId = default(int);
            /// <summary>
            /// A rewardId of 0 matches the DefaultValue attribute and is not written, so a reader
            /// sees the same 0 whether it was sent or not.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rewardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardId
            {
                get { return _rewardId; }
                set { _rewardId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0563_SelectElemLevelReward
    {
        public static NetworkPacket Make(int _rewardId)
        {
            C_SelectElemLevelReward.data body = new C_SelectElemLevelReward.data();
            body.rewardId = _rewardId;
            // 0x63 is hex, not decimal 63; it is copied from the digits 0563 of the class name.
            return NetworkPacket.Create(0x05, 0x63, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
