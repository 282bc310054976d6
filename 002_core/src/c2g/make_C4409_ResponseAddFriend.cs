/*
 * Builds the 0x44, 0x09 packet carrying a cid and an int result. Make sets both fields on a new
 * data body, cid as field 1 and result as field 2, and gives the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ResponseAddFriend
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = 0;
            /// <summary>
            /// TwosComplement writes the long as a plain varint, so a negative cid costs ten bytes
            /// on the wire while small positive ones stay short.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _result = 0;
            /// <summary>
            /// result has no range check here, so any int, negatives included, is passed through
            /// unchanged.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int result
            {
                get { return _result; }
                set { _result = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C4409_ResponseAddFriend
    {
        public static NetworkPacket Make(long _cid, int _result)
        {
            C_ResponseAddFriend.data body = new C_ResponseAddFriend.data();
            body.cid = _cid;
            body.result = _result;
            return NetworkPacket.Create(0x44, 0x09, body);
        }
    }
}
