/*
 * Builds the request sent with codes 0x18 and 0x0b from a long sid and two ints, type and times;
 * Make copies each argument into its matching field and passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_StarLangUpgrade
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
            /// <summary>
            /// Field 2; like the other two members it is omitted on the wire when it holds 0, so a
            /// receiver cannot tell an explicit 0 from an unset value.
            /// </summary>
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// Field 3; under TwosComplement a small positive count such as 1 or 10 takes one byte,
            /// while any negative count takes ten.
            /// </summary>
            private int _times = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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

    public class make_C180b_StarLangUpgrade
    {
        /// <summary>
        /// No range checks are made; every int, including 0 and negatives, is stored exactly as
        /// given.
        /// </summary>
        public static NetworkPacket Make(long _sid, int _type, int _times)
        {
            C_StarLangUpgrade.data body = new C_StarLangUpgrade.data();
            body.sid = _sid;
            body.type = _type;
            body.times = _times;
            return NetworkPacket.Create(0x18, 0x0b, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
