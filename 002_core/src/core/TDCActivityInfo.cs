/*
 * Describes an activity as a protobuf-net message. It has beginTime, endTime, showCardId,
 * scoreBasic, rankLimit and scoreLimit as int fields 1 to 6, and a title string as field 7. All
 * members are optional, so a reader gets 0 or the empty string for any field the sender left out.
 * No member depends on another; each property stores exactly what it is given.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TDCActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// beginTime and endTime are 32-bit ints, unlike the long timestamp in
            /// StoreRefreshTime. They are stored as received, with no check that endTime falls
            /// after beginTime.
            /// </summary>
            private int _beginTime = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            /// <summary>
            /// showCardId is a plain int in field 3 with key byte 18. Nothing here looks it up.
            /// </summary>
            private int _showCardId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"showCardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int showCardId
            {
                get { return _showCardId; }
                set { _showCardId = value; }
            }
            private int _scoreBasic = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"scoreBasic", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int scoreBasic
            {
                get { return _scoreBasic; }
                set { _scoreBasic = value; }
            }
            /// <summary>
            /// rankLimit and scoreLimit are plain ints. Nothing in this class compares scoreBasic
            /// or any score against them.
            /// </summary>
            private int _rankLimit = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rankLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rankLimit
            {
                get { return _rankLimit; }
                set { _rankLimit = value; }
            }
            private int _scoreLimit = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"scoreLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int scoreLimit
            {
                get { return _scoreLimit; }
                set { _scoreLimit = value; }
            }
            /// <summary>
            /// Field 7 is length-delimited with key byte 3A. A three-character ASCII title is
            /// written as 3A 03 followed by its three UTF-8 bytes, and the default empty string is
            /// skipped.
            /// </summary>
            private string _title = "";
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            /// <summary>
            /// Fields from the input with numbers this class does not declare are kept here for the
            /// next write.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
