/*
 * Builds the client request with header bytes 0x08, 0x05 from an item id and a count.
 * C_UseItem.data is the protobuf-net message body. Make fills a fresh instance and hands it to
 * NetworkPacket.Create, so each call yields its own body and shares no state with earlier calls.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UseItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _itemId = default(int);
            /// <summary>
            /// With DefaultValue 0 and IsRequired false, protobuf-net leaves a zero itemId off the
            /// wire. The reader then sees the field as absent and falls back to 0, so an explicit 0
            /// and a missing value read the same.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int itemId
            {
                get { return _itemId; }
                set { _itemId = value; }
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

    public class make_C0805_UseItem
    {
        public static NetworkPacket Make(int _itemId, int _count)
        {
            C_UseItem.data body = new C_UseItem.data();
            body.itemId = _itemId;
            body.count = _count;
            return NetworkPacket.Create(0x08, 0x05, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
