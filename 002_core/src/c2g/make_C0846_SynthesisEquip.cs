/*
 * Builds the request with header bytes 0x08, 0x46 from a refid and a count. Make copies both ints
 * into a new C_SynthesisEquip.data, the protobuf-net contract whose fields are numbered 1 and 2,
 * and passes it to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SynthesisEquip
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _refid = default(int);
            /// <summary>
            /// Field numbers, not names, identify values on the wire, so refid must stay tag 1 and
            /// count tag 2 for the receiver to read them. A refid of 0 is left out and reads back
            /// as 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refid
            {
                get { return _refid; }
                set { _refid = value; }
            }
            private int _count = default(int);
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

    public class make_C0846_SynthesisEquip
    {
        public static NetworkPacket Make(int _refid, int _count)
        {
            C_SynthesisEquip.data body = new C_SynthesisEquip.data();
            body.refid = _refid;
            body.count = _count;
            return NetworkPacket.Create(0x08, 0x46, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
