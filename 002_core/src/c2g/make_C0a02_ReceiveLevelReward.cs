/*
 * Builds the client packet 0x0a/0x02, which holds one int, level, as protobuf field 1. Make stores
 * its argument in a new data object and returns what NetworkPacket.Create builds from the opcode
 * bytes and that body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_ReceiveLevelReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Written as a varint under TwosComplement: level 30 costs one byte and level 200
            /// costs two. Level 0 equals the DefaultValue and is not written.
            /// </summary>
            private int _level = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0a02_ReceiveLevelReward
    {
        public static NetworkPacket Make(int _level)
        {
            C_ReceiveLevelReward.data body = new C_ReceiveLevelReward.data();
            body.level = _level;
            return NetworkPacket.Create(0x0a, 0x02, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
