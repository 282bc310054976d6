/*
 * Packs the single integer buyNum into varint field 1 of a new body and sends it with 0x17, 0x63
 * through NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_Puzzle_BuyLinkTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A buyNum of 0 is not written because it equals the default. A value of 2 becomes
            /// 0x08 0x02, and a negative value takes ten bytes after the tag.
            /// </summary>
            private int _buyNum = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buyNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyNum
            {
                get { return _buyNum; }
                set { _buyNum = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1763_Puzzle_BuyLinkTimes
    {
        /// <summary>
        /// The value is copied as given; no lower or upper bound is applied here.
        /// </summary>
        public static NetworkPacket Make(int _buyNum)
        {
            C_Puzzle_BuyLinkTimes.data body = new C_Puzzle_BuyLinkTimes.data();
            body.buyNum = _buyNum;
            return NetworkPacket.Create(0x17, 0x63, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
