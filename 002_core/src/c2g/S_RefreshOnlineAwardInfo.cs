/*
 * Defines a protobuf-net message with two optional integers, nextAwardID under tag 1 and
 * remainTime under tag 2, plus an extension slot for unrecognized fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RefreshOnlineAwardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// 0 when tag 1 is absent, the same as an explicit 0, and a 0 value is skipped on
            /// write.
            /// </summary>
            private int _nextAwardID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nextAwardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int nextAwardID
            {
                get { return _nextAwardID; }
                set { _nextAwardID = value; }
            }
            /// <summary>
            /// A plain 32-bit varint whose unit is not stated here; an absent tag 2 reads as 0, and
            /// a negative value would take ten bytes.
            /// </summary>
            private int _remainTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"remainTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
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
