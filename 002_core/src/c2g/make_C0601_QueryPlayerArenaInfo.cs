/*
 * Defines a protobuf-net message holding one long, cid, under tag 1, and a factory that sets it
 * and wraps the body with the code pair 0x06, 0x01.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryPlayerArenaInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = default(long);
            /// <summary>
            /// A cid of 0 is omitted from the body, as its DefaultValue is 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0601_QueryPlayerArenaInfo
    {
        public static NetworkPacket Make(long _cid)
        {
            C_QueryPlayerArenaInfo.data body = new C_QueryPlayerArenaInfo.data();
            body.cid = _cid;
            // The first code byte here is 0x06, not the 0x05 used by the earlier messages,
            // following the leading digits 06 of the class name 0601.
            return NetworkPacket.Create(0x06, 0x01, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
