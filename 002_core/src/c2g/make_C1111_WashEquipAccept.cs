/*
 * Wraps a single eqSid in a C_WashEquipAccept.data protobuf body and turns it into a NetworkPacket
 * with the pair 0x11, 0x11, which matches the 1111 in the class name.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_WashEquipAccept
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _eqSid = default(long);
            /// <summary>
            /// Written as a plain varint under tag 1. A positive id costs a few bytes and a
            /// negative one always costs ten. A 0 is not written at all, because it equals the
            /// declared default.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eqSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long eqSid
            {
                get { return _eqSid; }
                set { _eqSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1111_WashEquipAccept
    {
        public static NetworkPacket Make(long _eqSid)
        {
            C_WashEquipAccept.data body = new C_WashEquipAccept.data();
            body.eqSid = _eqSid;
            return NetworkPacket.Create(0x11, 0x11, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
