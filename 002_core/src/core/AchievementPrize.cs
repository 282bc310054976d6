/*
 * Holds one achievement prize record as a protobuf-net message in the nested data class: four int
 * fields and one long, tags 1 to 5, each optional with a zero default. It shares completeCount,
 * achieveId and achieveCount on tags 1, 3 and 5 with AchieveInfo.data. Tag 2 here is prizeID and
 * tag 4 is a long sId, though, so AchieveInfo bytes parsed as this type would load extendArgument3
 * into prizeID and isCompleted into sId.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class AchievementPrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _completeCount = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"completeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int completeCount
            {
                get { return _completeCount; }
                set { _completeCount = value; }
            }
            private int _prizeID = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"prizeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prizeID
            {
                get { return _prizeID; }
                set { _prizeID = value; }
            }
            private int _achieveId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"achieveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieveId
            {
                get { return _achieveId; }
                set { _achieveId = value; }
            }
            /// <summary>
            /// sId is a 64-bit varint. Values up to 127 take one byte after the key 0x20 (tag 4,
            /// wire type 0), and each further 7 bits of magnitude adds one more byte.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            private int _achieveCount = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"achieveCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieveCount
            {
                get { return _achieveCount; }
                set { _achieveCount = value; }
            }
            /// <summary>
            /// Fields with undeclared tags are stored here and written back when the message is
            /// serialized again. The slot exists only after a call with createIfMissing true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
