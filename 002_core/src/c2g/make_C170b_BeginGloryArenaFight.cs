/*
 * Builds the 0x17/0x0b request from a serverId, a defender id and a rank. Make fills a new
 * contract object with the three arguments in tag order and passes it with the code bytes to
 * NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_BeginGloryArenaFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _serverId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private long _defenderCid = default(long);
            /// <summary>
            /// defenderCid takes tag 2, the slot that cid uses in the 1704, 1705 and 1709 bodies,
            /// so the wire layout of tags 1 and 2 matches those requests.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"defenderCid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long defenderCid
            {
                get { return _defenderCid; }
                set { _defenderCid = value; }
            }
            private int _rank = default(int);
            /// <summary>
            /// rank is an int at tag 3. A value of 0 is left out of the payload, so a rank of 0 and
            /// no rank decode the same way.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C170b_BeginGloryArenaFight
    {
        public static NetworkPacket Make(int _serverId, long _defenderCid, int _rank)
        {
            C_BeginGloryArenaFight.data body = new C_BeginGloryArenaFight.data();
            // No checks are made on the arguments. Each one is assigned once to its matching
            // field.
            body.serverId = _serverId;
            body.defenderCid = _defenderCid;
            body.rank = _rank;
            return NetworkPacket.Create(0x17, 0x0b, body);
        }
    }
}
