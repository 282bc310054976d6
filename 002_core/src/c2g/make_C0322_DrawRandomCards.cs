/*
 * Builds the packet that sends an int type plus two flags, free and once. Make sets all three on a
 * new body and passes it to NetworkPacket.Create with 0x03, 0x22. Each field that holds its
 * default (0 or false) is omitted from the encoded body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_DrawRandomCards
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            private bool _free = default(bool);
            /// <summary>
            /// The bools use DataFormat.Default, which writes true as a varint 1. False equals the
            /// DefaultValue and writes nothing, so free=false and once=false leave only type on the
            /// wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"free", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool free
            {
                get { return _free; }
                set { _free = value; }
            }
            private bool _once = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"once", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool once
            {
                get { return _once; }
                set { _once = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0322_DrawRandomCards
    {
        public static NetworkPacket Make(int _type, bool _free, bool _once)
        {
            C_DrawRandomCards.data body = new C_DrawRandomCards.data();
            body.type = _type;
            // The three fields are independent, so the order of these assignments does not change
            // the output.
            body.free = _free;
            body.once = _once;
            return NetworkPacket.Create(0x03, 0x22, body);
        }
    }
}
