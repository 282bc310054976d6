/*
 * Builds the 0x17/0x05 request from a serverId and cid target, a money type and an amount. Make
 * copies the four arguments into a new contract object as tags 1 to 4, in signature order, and
 * passes it with the code bytes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GloryArenaInvest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _serverId = default(int);
            /// <summary>
            /// Tag numbers 1 to 4 are the wire identity of these fields. Renumbering any of them
            /// breaks decoding on the receiving side.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int serverId
            {
                get { return _serverId; }
                set { _serverId = value; }
            }
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            private int _moneyType = default(int);
            /// <summary>
            /// moneyType is a bare int with no enum behind it here, so nothing in this code limits
            /// which values can be sent. A value of 0 is left out of the payload.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"moneyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int moneyType
            {
                get { return _moneyType; }
                set { _moneyType = value; }
            }
            private int _amount = default(int);
            /// <summary>
            /// amount is a 32-bit int, so the largest value is 2147483647. A negative amount still
            /// serializes, as a ten-byte varint.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int amount
            {
                get { return _amount; }
                set { _amount = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1705_GloryArenaInvest
    {
        public static NetworkPacket Make(int _serverId, long _cid, int _moneyType, int _amount)
        {
            C_GloryArenaInvest.data body = new C_GloryArenaInvest.data();
            // No argument is checked. An amount of 0 produces a body in which only the non-zero
            // fields are present.
            body.serverId = _serverId;
            body.cid = _cid;
            body.moneyType = _moneyType;
            body.amount = _amount;
            return NetworkPacket.Create(0x17, 0x05, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
