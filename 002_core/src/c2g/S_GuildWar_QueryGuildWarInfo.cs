/*
 * Holds four scalar guild war values, each an optional varint field numbered 1 to 4. A field equal
 * to zero is not written and reads back as zero.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_QueryGuildWarInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1 gets the tag byte 0x08: field number 1 shifted left three bits, with wire
            /// type 0 for varint.
            /// </summary>
            private int _state = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            private int _signupCount = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"signupCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int signupCount
            {
                get { return _signupCount; }
                set { _signupCount = value; }
            }
            /// <summary>
            /// This is the only 64-bit field here. TwosComplement writes it as a plain varint, so a
            /// negative score takes ten bytes while 100 takes one.
            /// </summary>
            private long _score = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// Field 4 gets tag byte 0x20, that is 4 &lt;&lt; 3 with wire type 0.
            /// </summary>
            private int _remainTime = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"remainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int remainTime
            {
                get { return _remainTime; }
                set { _remainTime = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
