/*
 * Packs a 64-bit cid and an integer serverId into a protobuf-net message and returns it as a
 * NetworkPacket created with the byte pair 0x0b, 0xc1. Both values are always sent together in one
 * body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_LadderArena_OtherTeamList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// cid is a long varint at tag 1, so any long fits, but a negative cid always takes ten
            /// bytes.
            /// </summary>
            private long _cid = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _serverId = 0;
            /// <summary>
            /// serverId sits at tag 2. Neither field has a DefaultValue attribute, and both start
            /// at 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0bc1_LadderArena_OtherTeamList
    {
        public static NetworkPacket Make(long _cid, int _serverId)
        {
            C_LadderArena_OtherTeamList.data body = new C_LadderArena_OtherTeamList.data();
            body.cid = _cid;
            body.serverId = _serverId;
            return NetworkPacket.Create(0x0b, 0xc1, body);
        }
    }
}
