#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardBreak
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cardSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cardSid
            {
                get { return _cardSid; }
                set { _cardSid = value; }
            }
            /// <summary>
            /// Make appends to this getter-only list. IsPacked is not set, so each element is
            /// written as its own field 2 entry, key 0x10 followed by the varint. An empty list
            /// writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _sIdList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(2, Name=@"sIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> sIdList
            {
                get { return _sIdList; }
            }
            private readonly global::System.Collections.Generic.List<long> _equipSIdList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(3, Name=@"equipSIdList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> equipSIdList
            {
                get { return _equipSIdList; }
            }
            /// <summary>
            /// Holds fields the contract does not know, collected while reading a message, so they
            /// can be written back out. GetExtensionObject creates it only when called with
            /// createIfMissing.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0337_CardBreak
    {
        public static NetworkPacket Make(long _cardSid, global::System.Collections.Generic.List<long> _sIdList, global::System.Collections.Generic.List<long> _equipSIdList)
        {
            C_CardBreak.data body = new C_CardBreak.data();
            body.cardSid = _cardSid;
            // Both AddRange calls copy the values in argument order. Either one throws
            // ArgumentNullException if its list is null.
            body.sIdList.AddRange(_sIdList);
            body.equipSIdList.AddRange(_equipSIdList);
            return NetworkPacket.Create(0x03, 0x37, body);
        }
    }
}
