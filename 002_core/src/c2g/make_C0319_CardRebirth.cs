/*
 * Builds the packet that sends a long sid and an int gotTypeValue. Make sets both fields on a new
 * body and passes it to NetworkPacket.Create with 0x03, 0x19. Each field is dropped from the wire
 * when it is 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CardRebirth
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
            private int _gotTypeValue = default(int);
            /// <summary>
            /// gotTypeValue uses tag 2 as a plain varint. For example, a value of 1 encodes as the
            /// two bytes 0x10 0x01, while 0 writes nothing because it equals the DefaultValue.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gotTypeValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gotTypeValue
            {
                get { return _gotTypeValue; }
                set { _gotTypeValue = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0319_CardRebirth
    {
        public static NetworkPacket Make(long _sid, int _gotTypeValue)
        {
            C_CardRebirth.data body = new C_CardRebirth.data();
            body.sid = _sid;
            body.gotTypeValue = _gotTypeValue;
            return NetworkPacket.Create(0x03, 0x19, body);
        }
    }
}
