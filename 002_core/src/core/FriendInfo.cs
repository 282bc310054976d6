/*
 * Holds one friend entry as a protobuf-net message with eight optional fields: a level, a name, a
 * 64-bit cid, an addTime, a second string identifier, two bool flags, and a refreshTimeOffset. The
 * bools at tags 6 and 8 are written as varints of 0 or 1 and skipped when false. A friend with
 * both flags off therefore carries no bytes for them. Tags 1 to 8 are all taken, so a new field
 * must use tag 9 or higher.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FriendInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _teamLevel = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"teamLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int teamLevel
            {
                get { return _teamLevel; }
                set { _teamLevel = value; }
            }
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// cid is a varint long at tag 3 here, while FightReviewInfo.factionSideInfo carries
            /// its cid at tag 1. Matching values across the two messages means reading different
            /// tags.
            /// </summary>
            private long _cid = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long cid
            {
                get { return _cid; }
                set { _cid = value; }
            }
            /// <summary>
            /// addTime is a 32-bit int. Zero is not written, so a missing addTime and a zero one
            /// read back the same.
            /// </summary>
            private int _addTime = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"addTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addTime
            {
                get { return _addTime; }
                set { _addTime = value; }
            }
            /// <summary>
            /// A second identifier kept as a string under tag 5. As with name, an empty value is
            /// omitted and restored from the initializer.
            /// </summary>
            private string _kakaoID = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"kakaoID", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string kakaoID
            {
                get { return _kakaoID; }
                set { _kakaoID = value; }
            }
            /// <summary>
            /// false is the default and is never written, so only true values appear on the wire.
            /// sendEnable and recvEnable are independent, and nothing here keeps them in step.
            /// </summary>
            private bool _sendEnable = default(bool);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"sendEnable", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool sendEnable
            {
                get { return _sendEnable; }
                set { _sendEnable = value; }
            }
            /// <summary>
            /// refreshTimeOffset sits at tag 7, between the two flags. Reading matches fields by
            /// tag, not by position, so this placement does not affect decoding.
            /// </summary>
            private int _refreshTimeOffset = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"refreshTimeOffset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refreshTimeOffset
            {
                get { return _refreshTimeOffset; }
                set { _refreshTimeOffset = value; }
            }
            private bool _recvEnable = default(bool);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"recvEnable", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool recvEnable
            {
                get { return _recvEnable; }
                set { _recvEnable = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// The extension store works as in the other messages. It is created on demand and
            /// stays null when createIfMissing is false and no unknown tags have been stored.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
