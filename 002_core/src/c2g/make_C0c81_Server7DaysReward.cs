/*
 * Builds the 0c81 request, which carries one integer, day: Make sets it on a new data body and
 * passes the body with 0x0c, 0x81 to NetworkPacket.Create. The contract has a single optional
 * varint field numbered 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_Server7DaysReward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at 0 to match DefaultValue, so a day of 0 is not written.
            /// </summary>
            private int _day = default(int);
            /// <summary>
            /// Tag 08 then a varint: day 7 becomes 08 07, and a negative day would take ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int day
            {
                get { return _day; }
                set { _day = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0c81_Server7DaysReward
    {
        public static NetworkPacket Make(int _day)
        {
            C_Server7DaysReward.data body = new C_Server7DaysReward.data();
            // The value is copied unchanged, and Make puts no bounds on it.
            body.day = _day;
            return NetworkPacket.Create(0x0c, 0x81, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
