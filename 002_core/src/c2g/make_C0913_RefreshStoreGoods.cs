/*
 * Builds the request with header bytes 0x09, 0x13 from a store type. Make sets storeType (tag 1)
 * on a new C_RefreshStoreGoods.data and returns the packet from NetworkPacket.Create. For equal
 * input, the body is byte-for-byte the same as the 0x09, 0x10 and 0x09, 0x12 bodies.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RefreshStoreGoods
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _storeType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"storeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int storeType
            {
                get { return _storeType; }
                set { _storeType = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0913_RefreshStoreGoods
    {
        public static NetworkPacket Make(int _storeType)
        {
            C_RefreshStoreGoods.data body = new C_RefreshStoreGoods.data();
            body.storeType = _storeType;
            // The body alone cannot tell these store requests apart; only this second byte
            // differs.
            return NetworkPacket.Create(0x09, 0x13, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
