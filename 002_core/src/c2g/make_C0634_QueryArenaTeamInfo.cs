/*
 * Packs a long id and two ints, teamType and serverId, at tags 1 to 3 into one protobuf body and
 * builds a packet with the pair 0x06, 0x34. Make copies the arguments in order and does not check
 * their ranges.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_QueryArenaTeamInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _cid = default(long);
            /// <summary>
            /// A varint long. A value of 0 is left out of the message because it equals the
            /// declared default.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _teamType = default(int);
            /// <summary>
            /// An int with TwosComplement is written as a plain varint, so a negative teamType such
            /// as -1 takes ten bytes instead of one.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"teamType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamType
            {
                get { return _teamType; }
                set { _teamType = value; }
            }
            private int _serverId = default(int);
            /// <summary>
            /// The same rule holds as for the other fields: a serverId of 0 is not written, so the
            /// reader falls back to its own default.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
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

    public class make_C0634_QueryArenaTeamInfo
    {
        /// <summary>
        /// The two ints share a type, so their order matters. Make(7, 2, 3) sets cid 7, teamType 2
        /// and serverId 3.
        /// </summary>
        public static NetworkPacket Make(long _cid, int _teamType, int _serverId)
        {
            C_QueryArenaTeamInfo.data body = new C_QueryArenaTeamInfo.data();
            body.cid = _cid;
            body.teamType = _teamType;
            body.serverId = _serverId;
            return NetworkPacket.Create(0x06, 0x34, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
