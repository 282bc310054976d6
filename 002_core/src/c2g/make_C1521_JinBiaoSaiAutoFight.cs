/*
 * Builds the 0x15, 0x21 request with two fields: cid, a long in field 1, and isFight, a bool in
 * field 2. Make sets both on a new data object and hands it to NetworkPacket.Create. The header
 * byte 0x21 comes straight from the digits "21" in the name, so it is 33 in decimal.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_JinBiaoSaiAutoFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A long varint. The default of 0 is left out, and any negative value takes ten bytes.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            /// <summary>
            /// A bool is encoded as a varint 0 or 1. Since false equals the DefaultValue, only true
            /// adds bytes, so a message with isFight false looks the same as one without the field.
            /// </summary>
            private bool _isFight = default(bool);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isFight", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isFight
            {
                get { return _isFight; }
                set { _isFight = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1521_JinBiaoSaiAutoFight
    {
        /// <summary>
        /// Both arguments go in unchanged. There is no dependency between cid and isFight in this
        /// code.
        /// </summary>
        public static NetworkPacket Make(long _cid, bool _isFight)
        {
            C_JinBiaoSaiAutoFight.data body = new C_JinBiaoSaiAutoFight.data();
            body.cid = _cid;
            body.isFight = _isFight;
            return NetworkPacket.Create(0x15, 0x21, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
