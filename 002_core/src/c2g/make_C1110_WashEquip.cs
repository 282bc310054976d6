/*
 * Builds the outgoing message that carries eqSid, washType and times: Make fills a fresh
 * C_WashEquip.data body and hands it, with the pair 0x11, 0x10, to NetworkPacket.Create. Read
 * together, the pair gives 1110, the number in the class name. The nested data class is a
 * protobuf-net contract whose three fields are written under tags 1, 2 and 3.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_WashEquip
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _eqSid = default(long);
            /// <summary>
            /// Tags 1 to 3 identify these fields on the wire, so renumbering any of them breaks
            /// decoding on the receiving side. Because DefaultValue is 0, a zero is left off the
            /// wire entirely, and a 0 reads the same as an absent field.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eqSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long eqSid
            {
                get { return _eqSid; }
                set { _eqSid = value; }
            }
            private int _washType = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"washType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int washType
            {
                get { return _washType; }
                set { _washType = value; }
            }
            private int _times = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int times
            {
                get { return _times; }
                set { _times = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Holds any fields with unknown tags met while decoding, so they survive if the object
            /// is encoded again; the store is created only when createIfMissing is true.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1110_WashEquip
    {
        public static NetworkPacket Make(long _eqSid, int _washType, int _times)
        {
            C_WashEquip.data body = new C_WashEquip.data();
            body.eqSid = _eqSid;
            body.washType = _washType;
            body.times = _times;
            return NetworkPacket.Create(0x11, 0x10, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
