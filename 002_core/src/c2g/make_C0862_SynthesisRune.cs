/*
 * Builds the request with header bytes 0x08, 0x62 from a rune id and a count. Make sets both ints
 * on a new C_SynthesisRune.data and hands it to NetworkPacket.Create. Its layout, an int at tag 1
 * and count at tag 2, matches the 0x08, 0x34 and 0x08, 0x46 requests.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SynthesisRune
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _runeId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"runeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int runeId
            {
                get { return _runeId; }
                set { _runeId = value; }
            }
            private int _count = default(int);
            /// <summary>
            /// A count of 3 encodes as tag byte 0x10 followed by 0x03, and a count of 0 is skipped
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

    public class make_C0862_SynthesisRune
    {
        public static NetworkPacket Make(int _runeId, int _count)
        {
            C_SynthesisRune.data body = new C_SynthesisRune.data();
            body.runeId = _runeId;
            body.count = _count;
            return NetworkPacket.Create(0x08, 0x62, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
