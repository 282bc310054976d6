/*
 * Builds the request with header bytes 0x08, 0x51 carrying a list of 64-bit sids. Make copies the
 * given list into the body's readonly list and passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_TakedownEquipList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Each sid is written as its own tag-1 varint because the field is not packed, and the
            /// list order is kept on the wire.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _sidList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"sidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> sidList
            {
                get { return _sidList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0851_TakedownEquipList
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _sidList)
        {
            C_TakedownEquipList.data body = new C_TakedownEquipList.data();
            // A null list yields an empty field, the same as an empty list.
            if (_sidList != null) body.sidList.AddRange(_sidList);
            return NetworkPacket.Create(0x08, 0x51, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
