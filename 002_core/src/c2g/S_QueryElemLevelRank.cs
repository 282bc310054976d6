/*
 * Carries a GeneralErrorResult named ret, a list of core.FGActivityRankInfo.data rows, and the
 * receiver's own myRank and myScore, as protobuf fields 1 to 4. Scalars are dropped at their zero
 * defaults, so a reader sees myRank 0 and an unset myRank as the same.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryElemLevelRank
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// ret is written as the enum's numeric value in a varint. The zero member is the
            /// default and is not sent.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// Rank rows keep their list order and go out as length-prefixed blocks under tag 0x12.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FGActivityRankInfo.data> _ranks = new global::System.Collections.Generic.List<core.FGActivityRankInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"ranks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FGActivityRankInfo.data> ranks
            {
                get { return _ranks; }
            }
            private int _myRank = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"myRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int myRank
            {
                get { return _myRank; }
                set { _myRank = value; }
            }
            /// <summary>
            /// myScore is a signed 32-bit varint with tag 0x20. A score of 300 encodes as 0x20 0xAC
            /// 0x02.
            /// </summary>
            private int _myScore = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"myScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int myScore
            {
                get { return _myScore; }
                set { _myScore = value; }
            }
            /// <summary>
            /// Keeps unrecognised fields so they are written out again when this instance is
            /// serialized.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
