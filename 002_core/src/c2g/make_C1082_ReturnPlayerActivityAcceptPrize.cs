/*
 * Builds a request holding one integer, dayIdx, as protobuf field 1. Make sets it on a new body
 * and passes the body with codes 0x10 and 0x82 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReturnPlayerActivityAcceptPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _dayIdx = default(int);
            /// <summary>
            /// The zero DefaultValue means a dayIdx of 0 is not written and reads back as 0. Any
            /// other value goes out as a varint: 2 fits in one byte, while a negative value takes
            /// ten bytes under TwosComplement.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dayIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dayIdx
            {
                get { return _dayIdx; }
                set { _dayIdx = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1082_ReturnPlayerActivityAcceptPrize
    {
        public static NetworkPacket Make(int _dayIdx)
        {
            C_ReturnPlayerActivityAcceptPrize.data body = new C_ReturnPlayerActivityAcceptPrize.data();
            body.dayIdx = _dayIdx;
            return NetworkPacket.Create(0x10, 0x82, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
