/*
 * Builds a NetworkPacket with the byte pair 0x0b, 0x08 around a protobuf-net message holding one
 * integer iconId. Make sets that single field and nothing else.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChangePlayerIcon
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _iconId = default(int);
            /// <summary>
            /// An iconId of 0 matches DefaultValue and is omitted, which leaves an empty body. An
            /// id of 150 encodes as two varint bytes after the one-byte tag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iconId
            {
                get { return _iconId; }
                set { _iconId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0b08_ChangePlayerIcon
    {
        public static NetworkPacket Make(int _iconId)
        {
            C_ChangePlayerIcon.data body = new C_ChangePlayerIcon.data();
            body.iconId = _iconId;
            return NetworkPacket.Create(0x0b, 0x08, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
