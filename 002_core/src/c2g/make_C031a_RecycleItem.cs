/*
 * Builds the packet that sends two lists of long ids, cardSIdList and equipSIdList. Make copies
 * each list that isn't null into the body and calls NetworkPacket.Create with 0x03, 0x1a. Both
 * lists may be empty or null, and then the body encodes to zero bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RecycleItem
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<long> _cardSIdList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"cardSIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cardSIdList
            {
                get { return _cardSIdList; }
            }
            private readonly global::System.Collections.Generic.List<long> _equipSIdList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"equipSIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> equipSIdList
            {
                get { return _equipSIdList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C031a_RecycleItem
    {
        public static NetworkPacket Make(global::System.Collections.Generic.List<long> _cardSIdList, global::System.Collections.Generic.List<long> _equipSIdList)
        {
            C_RecycleItem.data body = new C_RecycleItem.data();
            // A null argument is skipped rather than passed to AddRange, which would throw.
            // Elements are copied, so the caller's lists can be reused after this call.
            if (_cardSIdList != null) body.cardSIdList.AddRange(_cardSIdList);
            if (_equipSIdList != null) body.equipSIdList.AddRange(_equipSIdList);
            return NetworkPacket.Create(0x03, 0x1a, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
