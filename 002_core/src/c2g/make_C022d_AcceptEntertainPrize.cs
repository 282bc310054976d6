/*
 * Builds the 0x02/0x2d request with one int field, refId, which Make copies from its argument
 * before calling NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AcceptEntertainPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _refId = default(int);
            /// <summary>
            /// Field 1 is a varint. Because DefaultValue is 0, a refId of 0 is omitted and cannot
            /// be told apart from an unset field. A refId of 7 encodes as 0x08 0x07.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C022d_AcceptEntertainPrize
    {
        public static NetworkPacket Make(int _refId)
        {
            C_AcceptEntertainPrize.data body = new C_AcceptEntertainPrize.data();
            body.refId = _refId;
            // 0x02 and 0x2d echo the hex digits in the class name C022d.
            return NetworkPacket.Create(0x02, 0x2d, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
