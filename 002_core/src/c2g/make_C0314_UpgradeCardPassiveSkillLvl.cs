/*
 * Builds the packet that sends a long sid together with an int passiveIdx. Make sets both fields
 * on a new body and passes it to NetworkPacket.Create with 0x03, 0x14. Neither value is
 * range-checked here.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_UpgradeCardPassiveSkillLvl
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _sid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sid
            {
                get { return _sid; }
                set { _sid = value; }
            }
            private int _passiveIdx = default(int);
            /// <summary>
            /// Tag 2 is written as a plain varint. When passiveIdx is 0 it equals its DefaultValue,
            /// so the field is left out; a reader sees that the same way as an explicit 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"passiveIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int passiveIdx
            {
                get { return _passiveIdx; }
                set { _passiveIdx = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0314_UpgradeCardPassiveSkillLvl
    {
        public static NetworkPacket Make(long _sid, int _passiveIdx)
        {
            C_UpgradeCardPassiveSkillLvl.data body = new C_UpgradeCardPassiveSkillLvl.data();
            body.sid = _sid;
            // The two fields are independent, so the order of these assignments does not affect
            // the bytes that are produced.
            body.passiveIdx = _passiveIdx;
            return NetworkPacket.Create(0x03, 0x14, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
