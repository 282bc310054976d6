/*
 * Builds the packet for drawing one fate card. Make puts the position into a new protobuf body and
 * sends it through NetworkPacket.Create with the byte pair 0x0c, 0xae.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FateDrawCard
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _pos = default(int);
            /// <summary>
            /// A pos of 0 matches the default and is not written, but a reader using the same
            /// contract gets 0 back, so position 0 still arrives. A negative pos costs ten bytes as
            /// a plain varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int pos
            {
                get { return _pos; }
                set { _pos = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0cae_FateDrawCard
    {
        public static NetworkPacket Make(int _pos)
        {
            C_FateDrawCard.data body = new C_FateDrawCard.data();
            body.pos = _pos;
            return NetworkPacket.Create(0x0c, 0xae, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
