/*
 * A message with a target card sid, a prize value, a general result code and another card sid,
 * each an optional protobuf field read and written by protobuf-net through the nested data class.
 * The field numbers run 1 to 4 in declaration order, but only the numbers matter on the wire. All
 * fields default to zero and are omitted when zero.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CardInherit
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A toCardSid of 1000 becomes 0x08 0xE8 0x07 on the wire.
            /// </summary>
            private long _toCardSid = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"toCardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long toCardSid
            {
                get { return _toCardSid; }
                set { _toCardSid = value; }
            }
            private int _prize = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"prize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prize
            {
                get { return _prize; }
                set { _prize = value; }
            }
            /// <summary>
            /// res sits at field 3, between prize and fronCardSid. A reader matches it by number,
            /// so moving the property does not change the encoding.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _res = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult res
            {
                get { return _res; }
                set { _res = value; }
            }
            /// <summary>
            /// fronCardSid is field 4 with key 0x20, and as a long varint a value of 70000 is
            /// written as 0xF0 0xA2 0x04.
            /// </summary>
            private long _fronCardSid = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fronCardSid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fronCardSid
            {
                get { return _fronCardSid; }
                set { _fronCardSid = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
