/*
 * Builds the 0x02/0x2a request with one int field, count. Make copies its argument onto a new body
 * and returns the packet from NetworkPacket.Create without any range check.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BuySkillPoint
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _count = 0;
            /// <summary>
            /// Field 1 is a varint: count 10 is written as 0x08 0x0A. A negative value would be
            /// sign-extended to ten bytes by the TwosComplement format.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
    public class make_C022a_BuySkillPoint
    {
        public static NetworkPacket Make(int _count)
        {
            C_BuySkillPoint.data body = new C_BuySkillPoint.data();
            body.count = _count;
            return NetworkPacket.Create(0x02, 0x2a, body);
        }
    }
}
