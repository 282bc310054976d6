/*
 * Builds the 0c29 request, which carries two integers, rewardID and uniformID: Make sets both on a
 * new data body and passes it with 0x0c, 0x29 to NetworkPacket.Create. Both fields are optional
 * varints, numbered 1 and 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FetchOnceRechargeAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at 0 to match DefaultValue, so a 0 rewardID is left out of the stream.
            /// </summary>
            private int _rewardID = default(int);
            /// <summary>
            /// Field 1 varint, tag byte 08.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rewardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardID
            {
                get { return _rewardID; }
                set { _rewardID = value; }
            }
            /// <summary>
            /// Also 0 by default, so a 0 uniformID is omitted on its own, independently of
            /// rewardID.
            /// </summary>
            private int _uniformID = default(int);
            /// <summary>
            /// Field 2 varint has tag byte 10: rewardID 3 with uniformID 7 encodes as 08 03 10 07,
            /// and with uniformID 0 only 08 03 is sent.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"uniformID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniformID
            {
                get { return _uniformID; }
                set { _uniformID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c29_FetchOnceRechargeAward
    {
        public static NetworkPacket Make(int _rewardID, int _uniformID)
        {
            C_FetchOnceRechargeAward.data body = new C_FetchOnceRechargeAward.data();
            body.rewardID = _rewardID;
            // Both arguments are copied as given, and neither is validated.
            body.uniformID = _uniformID;
            return NetworkPacket.Create(0x0c, 0x29, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
