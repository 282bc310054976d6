/*
 * Builds the request that changes a guild member's job. Make sets cid and job on a new protobuf
 * body and passes it to NetworkPacket.Create with the bytes 0x10, 0x22.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ChgMemberJob
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = 0;
            /// <summary>
            /// cid on tag 1 and job on tag 2 must keep these numbers to match the reader's schema.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _job = 0;
            /// <summary>
            /// job goes out as a plain varint, so job 3 is one value byte and a negative job takes
            /// ten. Nothing here checks that the job value is one the receiver knows.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"job", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int job
            {
                get { return _job; }
                set { _job = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1022_ChgMemberJob
    {
        public static NetworkPacket Make(long _cid, int _job)
        {
            C_ChgMemberJob.data body = new C_ChgMemberJob.data();
            body.cid = _cid;
            body.job = _job;
            return NetworkPacket.Create(0x10, 0x22, body);
        }
    }
}
