/*
 * Builds the 0x44, 0x21 packet carrying one cid. Make sets the body's cid from its argument and
 * passes the body to NetworkPacket.Create. No other state is read or changed.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_HireMercenary
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = 0;
            /// <summary>
            /// Field 1 is written as a two's-complement varint, and 0 is the initial value if the
            /// field is never set.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
    public class make_C4421_HireMercenary
    {
        public static NetworkPacket Make(long _cid)
        {
            C_HireMercenary.data body = new C_HireMercenary.data();
            body.cid = _cid;
            // 0x21 matches the 4421 in the class name.
            return NetworkPacket.Create(0x44, 0x21, body);
        }
    }
}
