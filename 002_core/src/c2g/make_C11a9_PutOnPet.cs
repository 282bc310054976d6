/*
 * Builds a request that links two ids, sid and cardSid, by filling a C_PutOnPet.data body and
 * wrapping it with NetworkPacket.Create and the pair 0x11, 0xa9.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_PutOnPet
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private long _cardSid = default(long);
            /// <summary>
            /// cardSid travels under tag 2, separate from sid under tag 1, so the receiver tells
            /// the two apart by tag rather than by position in the message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
    public class make_C11a9_PutOnPet
    {
        /// <summary>
        /// Both parameters are longs, so swapping _sid and _cardSid compiles and silently puts each
        /// value under the other tag.
        /// </summary>
        public static NetworkPacket Make(long _sid, long _cardSid)
        {
            C_PutOnPet.data body = new C_PutOnPet.data();
            body.sid = _sid;
            body.cardSid = _cardSid;
            return NetworkPacket.Create(0x11, 0xa9, body);
        }
    }
}
