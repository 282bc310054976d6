/*
 * Wraps one 32-bit fightID in a protobuf-net message and returns it as a NetworkPacket created
 * with the byte pair 0x0b, 0xc2. It uses the same tag-1 int layout as the 0x0b, 0xb6 builder.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_LadderArena_GiveUp
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _fightID = default(int);
            /// <summary>
            /// A fightID of 0 matches DefaultValue and is omitted, so the receiver gets an empty
            /// body. A negative id is sign-extended to ten varint bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0bc2_LadderArena_GiveUp
    {
        public static NetworkPacket Make(int _fightID)
        {
            C_LadderArena_GiveUp.data body = new C_LadderArena_GiveUp.data();
            body.fightID = _fightID;
            return NetworkPacket.Create(0x0b, 0xc2, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
