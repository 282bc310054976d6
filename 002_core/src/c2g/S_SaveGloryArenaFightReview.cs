/*
 * Declares a protobuf-net message with a result from the world server result enum and four
 * integers, gcScore, rank, prize and arenaScore, in the nested data class. Zero values, including
 * the enum's zero, are left off the wire and read back as zero.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_SaveGloryArenaFightReview
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// result is field 1 (key 0x08), written as the varint of the enum's integer value; a
            /// value of 0 is omitted.
            /// </summary>
            private core.ProtoEnum.WorldServerResult _result = default(core.ProtoEnum.WorldServerResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.WorldServerResult))]
            public core.ProtoEnum.WorldServerResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _gcScore = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"gcScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gcScore
            {
                get { return _gcScore; }
                set { _gcScore = value; }
            }
            /// <summary>
            /// rank is field 3 (key 0x18), so a rank of 12 is sent as 0x18 0x0C.
            /// </summary>
            private int _rank = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            /// <summary>
            /// prize (key 0x20) and arenaScore (key 0x28) are independent integers. The type
            /// neither derives one from another nor checks ranges, so any int value round-trips,
            /// negatives included.
            /// </summary>
            private int _prize = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"prize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prize
            {
                get { return _prize; }
                set { _prize = value; }
            }
            private int _arenaScore = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"arenaScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int arenaScore
            {
                get { return _arenaScore; }
                set { _arenaScore = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
