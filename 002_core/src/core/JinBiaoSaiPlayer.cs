/*
 * Defines core.JinBiaoSaiPlayer.data, the state of one player: an apply status, a roomNo and a
 * groupNo, an auto-fight flag and a reward status. roomNo and groupNo have the same int shape as
 * JinBiaoSai.roomInfo.roomNo and groupInfo.groupNo, but nothing in this type ties them to an
 * existing room or group. Every field is optional and reads as 0 or false when unsent.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class JinBiaoSaiPlayer
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// applyStatus and rewardStatus are bare int codes whose values are not defined here.
            /// Code 0 is never written and is indistinguishable from absent.
            /// </summary>
            private int _applyStatus = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"applyStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int applyStatus
            {
                get { return _applyStatus; }
                set { _applyStatus = value; }
            }
            private int _roomNo = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"roomNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int roomNo
            {
                get { return _roomNo; }
                set { _roomNo = value; }
            }
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            /// <summary>
            /// A bool with DataFormat.Default is encoded as a varint 0 or 1. false is the default
            /// and is omitted, so only true ever appears on the wire.
            /// </summary>
            private bool _autoFight = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"autoFight", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool autoFight
            {
                get { return _autoFight; }
                set { _autoFight = value; }
            }
            private int _rewardStatus = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rewardStatus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewardStatus
            {
                get { return _rewardStatus; }
                set { _rewardStatus = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
