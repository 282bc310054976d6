/*
 * Builds the request with header bytes 0x08, 0x34 from a chip id and a count. Make writes both
 * values into a new C_SynthesisCard.data and hands it to NetworkPacket.Create. Nothing is checked,
 * so zero or negative values pass through unchanged.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SynthesisCard
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _chipID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chipID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int chipID
            {
                get { return _chipID; }
                set { _chipID = value; }
            }
            private int _count = default(int);
            /// <summary>
            /// Encoded as a TwosComplement varint. A count of 5 takes one byte, while a negative
            /// count is sign-extended to 64 bits and takes ten bytes. A count of 0 is omitted
            /// because it equals the DefaultValue.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0834_SynthesisCard
    {
        public static NetworkPacket Make(int _chipID, int _count)
        {
            C_SynthesisCard.data body = new C_SynthesisCard.data();
            body.chipID = _chipID;
            body.count = _count;
            return NetworkPacket.Create(0x08, 0x34, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
