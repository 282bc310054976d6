/*
 * Builds the 0x16/0x07 request, which carries a ref id and a card id. Make sets both on a new
 * contract object and passes it with the code bytes to NetworkPacket.Create; unlike the 1603
 * builder, it takes no gem list.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_EquipSignet
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _refId = default(int);
            /// <summary>
            /// Tag 1 holds an int and tag 2 holds a long. Both are varints, and the DefaultValue
            /// attribute makes protobuf-net skip either one when it is 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1607_EquipSignet
    {
        public static NetworkPacket Make(int _refId, long _cardSid)
        {
            C_EquipSignet.data body = new C_EquipSignet.data();
            // Each argument is assigned to one field with no range checks.
            body.refId = _refId;
            body.cardSid = _cardSid;
            return NetworkPacket.Create(0x16, 0x07, body);
        }
    }
}
