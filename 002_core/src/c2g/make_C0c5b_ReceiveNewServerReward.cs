/*
 * Builds the 0c5b request, which carries one awardID: Make sets it on a new data body and passes
 * the body with 0x0c, 0x5b to NetworkPacket.Create. The body has one optional varint field
 * numbered 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReceiveNewServerReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The 0 start value matches DefaultValue, so an awardID of 0 leaves the payload empty.
            /// </summary>
            private int _awardID = default(int);
            /// <summary>
            /// Sent as tag 08 and a varint: awardID 130 becomes 08 82 01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"awardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int awardID
            {
                get { return _awardID; }
                set { _awardID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c5b_ReceiveNewServerReward
    {
        public static NetworkPacket Make(int _awardID)
        {
            C_ReceiveNewServerReward.data body = new C_ReceiveNewServerReward.data();
            // The value is stored as given, without any range check.
            body.awardID = _awardID;
            return NetworkPacket.Create(0x0c, 0x5b, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
