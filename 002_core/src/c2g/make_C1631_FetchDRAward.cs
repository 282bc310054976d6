/*
 * Builds the 0x16/0x31 request from a day number and a recharge amount. Make sets both ints on a
 * new contract object in tag order and passes it with the code bytes to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FetchDRAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _day = default(int);
            /// <summary>
            /// Both day (tag 1) and recharge (tag 2) are optional varints. A call with day 0 writes
            /// only tag 2, and the reader decodes the missing field back to day 0.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int day
            {
                get { return _day; }
                set { _day = value; }
            }
            private int _recharge = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"recharge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int recharge
            {
                get { return _recharge; }
                set { _recharge = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1631_FetchDRAward
    {
        public static NetworkPacket Make(int _day, int _recharge)
        {
            C_FetchDRAward.data body = new C_FetchDRAward.data();
            // The arguments map one to one onto the fields, in signature order, with no
            // validation.
            body.day = _day;
            body.recharge = _recharge;
            return NetworkPacket.Create(0x16, 0x31, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
