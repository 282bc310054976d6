/*
 * Carries a prize id and a day number as a protobuf-net message, both as optional varint ints.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_PickUpLoginPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Zero matches DefaultValue, so it is not written. A negative int is sign-extended to
            /// 64 bits and costs ten bytes as a varint.
            /// </summary>
            private int _prizeId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"prizeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prizeId
            {
                get { return _prizeId; }
                set { _prizeId = value; }
            }
            /// <summary>
            /// Tag 2 with wire type 0 gives header byte 0x10. For example, day 7 is sent as 0x10
            /// 0x07, while day 0 is omitted and reads back as 0.
            /// </summary>
            private int _day = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"day", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int day
            {
                get { return _day; }
                set { _day = value; }
            }
            /// <summary>
            /// Stores unknown fields read from the wire, and is created lazily.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
