/*
 * Holds one gem's state for protobuf-net: its 64-bit instance id, a reference id, accumulated
 * experience, and the card id and slot index it is equipped to. Every field carries DefaultValue
 * 0, so zero-valued fields are left out when written and read back as 0 when absent.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GemInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _gemSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gemSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long gemSid
            {
                get { return _gemSid; }
                set { _gemSid = value; }
            }
            private int _gemRefId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gemRefId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gemRefId
            {
                get { return _gemRefId; }
                set { _gemRefId = value; }
            }
            /// <summary>
            /// exp is a 32-bit varint whose encoded size grows with magnitude. For example, 1000 is
            /// written as the two bytes 0xE8 0x07 after its key.
            /// </summary>
            private int _exp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int exp
            {
                get { return _exp; }
                set { _exp = value; }
            }
            /// <summary>
            /// equipedCardSid and equipedIdx are separate fields with no link enforced between
            /// them. Because 0 is both the default and what an absent field reads as, a slot index
            /// of 0 cannot be told apart on the wire from no index.
            /// </summary>
            private long _equipedCardSid = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"equipedCardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long equipedCardSid
            {
                get { return _equipedCardSid; }
                set { _equipedCardSid = value; }
            }
            private int _equipedIdx = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"equipedIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int equipedIdx
            {
                get { return _equipedIdx; }
                set { _equipedIdx = value; }
            }
            /// <summary>
            /// Carries unknown fields through a read-then-write cycle. The store is created only
            /// when GetExtensionObject is called with createIfMissing true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
