/*
 * Builds the request paired 0x12, 0x12, which carries a single count that Make copies unchanged
 * into tag 1 of the body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_BuyFightTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// TwosComplement writes the count as a plain varint, so 3 takes one byte after the
            /// key. Make passes any int through, and a negative value takes ten bytes.
            /// </summary>
            private int _times = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int times
            {
                get { return _times; }
                set { _times = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1212_GuildTD_BuyFightTimes
    {
        public static NetworkPacket Make(int _times)
        {
            C_GuildTD_BuyFightTimes.data body = new C_GuildTD_BuyFightTimes.data();
            body.times = _times;
            return NetworkPacket.Create(0x12, 0x12, body);
        }
    }
}
