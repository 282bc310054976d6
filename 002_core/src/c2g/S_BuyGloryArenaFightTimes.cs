/*
 * A message with a world server result code, a count and a buy-times value, each an optional
 * protobuf field handled by protobuf-net through the nested data class. Fields equal to their
 * DefaultValue of zero are left out when writing and come back as zero when absent, so a reader
 * cannot tell an explicit zero from a missing field.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_BuyGloryArenaFightTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.WorldServerResult _result = default(core.ProtoEnum.WorldServerResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.WorldServerResult))]
            public core.ProtoEnum.WorldServerResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// TwosComplement writes int values as varints, so a count of 10 is the two bytes 0x10
            /// 0x0A and a negative count takes ten bytes.
            /// </summary>
            private int _count = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private int _buyTimes = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"buyTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int buyTimes
            {
                get { return _buyTimes; }
                set { _buyTimes = value; }
            }
            /// <summary>
            /// Holds unknown fields captured while reading so they are written back out unchanged.
            /// It is created only when protobuf-net asks with createIfMissing true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
