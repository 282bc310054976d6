/*
 * Builds a request with one integer, version, as field 1. Make sets it on a new body and hands it
 * to NetworkPacket.Create with codes 0x11 and 0x01, a leading code of 0x11 instead of the 0x10
 * used by the guild and activity messages above.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryDBConstGame
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _version = default(int);
            /// <summary>
            /// A version of 0 matches the zero DefaultValue and is therefore not written, and the
            /// receiver sees 0 either way; other values go out as varints.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int version
            {
                get { return _version; }
                set { _version = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1101_QueryDBConstGame
    {
        public static NetworkPacket Make(int _version)
        {
            C_QueryDBConstGame.data body = new C_QueryDBConstGame.data();
            body.version = _version;
            return NetworkPacket.Create(0x11, 0x01, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
