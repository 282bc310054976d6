/*
 * Builds the answer to a guild join request. Make sets cid and the accept flag on a new protobuf
 * body, then wraps it with NetworkPacket.Create under 0x10, 0x21. Tags 1 and 2 must keep their
 * numbers to match the reader.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_AcceptRequest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = 0;
            /// <summary>
            /// cid is a long on tag 1 in plain varint form, so a cid of -1 costs ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private bool _accept = false;
            /// <summary>
            /// accept sits on tag 2 as a protobuf bool, and true goes out as the varint 1. A reader
            /// using the same contract reads an absent tag 2 as false, so a rejection needs no
            /// bytes to arrive as false.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"accept", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool accept
            {
                get { return _accept; }
                set { _accept = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1021_AcceptRequest
    {
        public static NetworkPacket Make(long _cid, bool _accept)
        {
            C_AcceptRequest.data body = new C_AcceptRequest.data();
            body.cid = _cid;
            body.accept = _accept;
            return NetworkPacket.Create(0x10, 0x21, body);
        }
    }
}
