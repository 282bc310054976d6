/*
 * Builds the request with header bytes 0x08, 0x49 from a 64-bit sid and an int times. Make fills a
 * new C_EnhanceEquip.data with both values and passes it to NetworkPacket.Create, with no range
 * check on either value.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_EnhanceEquip
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private int _times = default(int);
            /// <summary>
            /// times is an int at tag 2, while sid is a long at tag 1. Both are varints on the
            /// wire, and a times of 0 is dropped and reads back as 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int times
            {
                get { return _times; }
                set { _times = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0849_EnhanceEquip
    {
        public static NetworkPacket Make(long _sid, int _times)
        {
            C_EnhanceEquip.data body = new C_EnhanceEquip.data();
            body.sid = _sid;
            body.times = _times;
            // The second byte 0x49 matches the 49 in the class name, read as hex.
            return NetworkPacket.Create(0x08, 0x49, body);
        }
    }
}
