/*
 * Protobuf-net message contract with a nested core.TDCActivityInfo.data in field 1 and three
 * numeric fields in 2 to 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TimeDivinationInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike the scalars, this sub-message starts as null and stays null unless field 1 is
            /// present, so readers must check it before use; a null value is not written.
            /// </summary>
            private core.TDCActivityInfo.data _info = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.TDCActivityInfo.data info
            {
                get { return _info; }
                set { _info = value; }
            }
            /// <summary>
            /// Field 2, a 32-bit varint defaulting to 0.
            /// </summary>
            private int _score = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            /// <summary>
            /// A 64-bit value under TwosComplement. 0 is skipped, and any positive long up to
            /// long.MaxValue fits in nine bytes or fewer.
            /// </summary>
            private long _nextFreeTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nextFreeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long nextFreeTime
            {
                get { return _nextFreeTime; }
                set { _nextFreeTime = value; }
            }
            /// <summary>
            /// Declared as int rather than bool, so values other than 0 and 1 are accepted and
            /// sent; 0 is omitted like the other defaults.
            /// </summary>
            private int _hasFreeTry = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hasFreeTry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int hasFreeTry
            {
                get { return _hasFreeTry; }
                set { _hasFreeTry = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
