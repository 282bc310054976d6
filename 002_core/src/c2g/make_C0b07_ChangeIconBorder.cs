/*
 * Carries one integer borderId in a protobuf-net message and returns it as a NetworkPacket created
 * with the byte pair 0x0b, 0x07.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChangeIconBorder
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike most fields in these builders, borderId has no DefaultValue attribute. It
            /// still starts at 0 and is encoded at tag 1 as a varint, where a negative id is
            /// sign-extended to ten bytes.
            /// </summary>
            private int _borderId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"borderId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int borderId
            {
                get { return _borderId; }
                set { _borderId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0b07_ChangeIconBorder
    {
        public static NetworkPacket Make(int _borderId)
        {
            C_ChangeIconBorder.data body = new C_ChangeIconBorder.data();
            body.borderId = _borderId;
            return NetworkPacket.Create(0x0b, 0x07, body);
        }
    }
}
