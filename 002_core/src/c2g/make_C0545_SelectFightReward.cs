/*
 * Builds packet 0x05/0x45, named for picking a reward after a fight. The body has two ints,
 * levelId at field 1 and skillId at field 2. Make sets both on a new data instance and passes it
 * to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SelectFightReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Both fields default to 0 and are skipped when 0. For example, levelId 3 and skillId
            /// 0 encode only field 1, and the reader sees skillId as 0.
            /// </summary>
            private int _levelId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            private int _skillId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int skillId
            {
                get { return _skillId; }
                set { _skillId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0545_SelectFightReward
    {
        /// <summary>
        /// Arguments are not checked. Any int is encoded, and a negative one becomes a ten-byte
        /// varint.
        /// </summary>
        public static NetworkPacket Make(int _levelId, int _skillId)
        {
            C_SelectFightReward.data body = new C_SelectFightReward.data();
            body.levelId = _levelId;
            body.skillId = _skillId;
            return NetworkPacket.Create(0x05, 0x45, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
