/*
 * Builds the IntoBattle request: one sid in a C_IntoBattle.data body, sent through
 * NetworkPacket.Create with 0x11, 0xa7.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_IntoBattle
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
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C11a7_IntoBattle
    {
        public static NetworkPacket Make(long _sid)
        {
            C_IntoBattle.data body = new C_IntoBattle.data();
            body.sid = _sid;
            // The OutBattle packet has an identical body and differs only in 0xa8, so mixing up
            // the two numbers would send that other request with the same sid.
            return NetworkPacket.Create(0x11, 0xa7, body);
        }
    }
}
