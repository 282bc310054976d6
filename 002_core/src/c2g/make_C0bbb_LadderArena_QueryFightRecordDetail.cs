/*
 * Packs a 64-bit fightId and an integer round into a protobuf-net message and returns it as a
 * NetworkPacket created with the byte pair 0x0b, 0xbb.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_LadderArena_QueryFightRecordDetail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Neither field here has a DefaultValue attribute; both start at 0. fightId is a long,
            /// like the one in the 0x0a, 0x5b builder, but unlike the int fightID used by the 0x0b,
            /// 0xb6 and 0x0b, 0xb7 builders.
            /// </summary>
            private long _fightId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long fightId
            {
                get { return _fightId; }
                set { _fightId = value; }
            }
            private int _round = 0;
            /// <summary>
            /// round sits at tag 2. A round of 3 encodes as the tag byte plus one varint byte.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"round", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int round
            {
                get { return _round; }
                set { _round = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0bbb_LadderArena_QueryFightRecordDetail
    {
        public static NetworkPacket Make(long _fightId, int _round)
        {
            C_LadderArena_QueryFightRecordDetail.data body = new C_LadderArena_QueryFightRecordDetail.data();
            body.fightId = _fightId;
            body.round = _round;
            return NetworkPacket.Create(0x0b, 0xbb, body);
        }
    }
}
