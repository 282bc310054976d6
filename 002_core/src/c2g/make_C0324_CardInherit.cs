#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardInherit
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Because DefaultValue is 0, a zero sid is left out of the message. A value of 300 is
            /// written as key 0x08 followed by the varint bytes AC 02.
            /// </summary>
            private long _fromCardSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fromCardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fromCardSid
            {
                get { return _fromCardSid; }
                set { _fromCardSid = value; }
            }
            private long _toCardSid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"toCardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long toCardSid
            {
                get { return _toCardSid; }
                set { _toCardSid = value; }
            }
            /// <summary>
            /// The list is readonly and getter-only, so callers fill it instead of replacing it. It
            /// is a repeated field, and because IsPacked is not set, each element gets its own 0x18
            /// key.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _cardSidList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(3, Name=@"cardSidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cardSidList
            {
                get { return _cardSidList; }
            }
            private readonly global::System.Collections.Generic.List<long> _equipSidList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(4, Name=@"equipSidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> equipSidList
            {
                get { return _equipSidList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0324_CardInherit
    {
        public static NetworkPacket Make(long _fromCardSid, long _toCardSid, global::System.Collections.Generic.List<long> _cardSidList, global::System.Collections.Generic.List<long> _equipSidList)
        {
            C_CardInherit.data body = new C_CardInherit.data();
            body.fromCardSid = _fromCardSid;
            body.toCardSid = _toCardSid;
            // AddRange copies the caller's values, so later edits to that list do not reach the
            // body. Passing a null list throws ArgumentNullException.
            body.cardSidList.AddRange(_cardSidList);
            body.equipSidList.AddRange(_equipSidList);
            return NetworkPacket.Create(0x03, 0x24, body);
        }
    }
}
