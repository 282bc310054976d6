/*
 * Builds the 0x16/0x05 request with one field, a signet ref id, which Make sets on a new contract
 * object before passing it with the code bytes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ActiveSignet
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _signetRefid = default(int);
            /// <summary>
            /// TwosComplement encodes the int as a varint: 300 takes two bytes, while any negative
            /// value such as -1 takes ten. A value of 0 equals the default and is left out.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"signetRefid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int signetRefid
            {
                get { return _signetRefid; }
                set { _signetRefid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1605_ActiveSignet
    {
        public static NetworkPacket Make(int _signetRefid)
        {
            C_ActiveSignet.data body = new C_ActiveSignet.data();
            body.signetRefid = _signetRefid;
            return NetworkPacket.Create(0x16, 0x05, body);
        }
    }
}
