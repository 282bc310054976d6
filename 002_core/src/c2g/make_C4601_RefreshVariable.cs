/*
 * Builds the 0x46, 0x01 packet carrying one int type. Make writes the argument into a new data
 * body and returns the result of NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RefreshVariable
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = 0;
            /// <summary>
            /// type is a plain int with no mapping in this code. Callers pick the value, and any
            /// int, negatives included, is sent as a varint under field 1.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C4601_RefreshVariable
    {
        public static NetworkPacket Make(int _type)
        {
            C_RefreshVariable.data body = new C_RefreshVariable.data();
            body.type = _type;
            // 0x46, 0x01 matches the 4601 in the class name.
            return NetworkPacket.Create(0x46, 0x01, body);
        }
    }
}
