/*
 * Packs three boolean flags, payCrystal, mass and checkVip, at tags 1 to 3 into a protobuf body
 * and builds a packet with the pair 0x07, 0x07. Make copies the flags in order, and because all
 * three are bools, swapped arguments still compile.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_InstantlyReviveAndFightBoss
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _payCrystal = default(bool);
            /// <summary>
            /// Written as varint 0 or 1. False matches DefaultValue and is not written.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"payCrystal", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool payCrystal
            {
                get { return _payCrystal; }
                set { _payCrystal = value; }
            }
            private bool _mass = default(bool);
            /// <summary>
            /// Uses the same encoding, so when all three flags are false the body encodes to zero
            /// bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mass", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool mass
            {
                get { return _mass; }
                set { _mass = value; }
            }
            private bool _checkVip = default(bool);
            /// <summary>
            /// Tag 3. As with the other two flags, only true is put on the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"checkVip", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool checkVip
            {
                get { return _checkVip; }
                set { _checkVip = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0707_InstantlyReviveAndFightBoss
    {
        /// <summary>
        /// For example, Make(true, false, true) writes tags 1 and 3 with the value 1 and leaves tag
        /// 2 out.
        /// </summary>
        public static NetworkPacket Make(bool _payCrystal, bool _mass, bool _checkVip)
        {
            C_InstantlyReviveAndFightBoss.data body = new C_InstantlyReviveAndFightBoss.data();
            body.payCrystal = _payCrystal;
            body.mass = _mass;
            body.checkVip = _checkVip;
            return NetworkPacket.Create(0x07, 0x07, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
