/*
 * Builds a packet with one boolean, enable, at tag 1, under the pair 0x07, 0x16.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_WorldBossAutoFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _enable = default(bool);
            /// <summary>
            /// False equals DefaultValue and is not written, so Make(false) produces an empty body
            /// that a reader treats like a missing flag. True is written as one varint byte after
            /// the tag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"enable", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool enable
            {
                get { return _enable; }
                set { _enable = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0716_WorldBossAutoFight
    {
        /// <summary>
        /// Each call builds a fresh body, and no flag state is kept between calls.
        /// </summary>
        public static NetworkPacket Make(bool _enable)
        {
            C_WorldBossAutoFight.data body = new C_WorldBossAutoFight.data();
            body.enable = _enable;
            return NetworkPacket.Create(0x07, 0x16, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
