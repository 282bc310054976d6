/*
 * Carries one shop entry as a protobuf-net message: uniqueId, id, count and timeLeft as int fields
 * 1 to 4, and the isDailyRefresh flag as field 5. Every member is optional and defaults to zero or
 * false. A message holding only defaults therefore serializes to zero bytes, and fields missing
 * from the input keep those defaults.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class StoreGoodsInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _uniqueId = default(int);
            /// <summary>
            /// uniqueId (field 1, key byte 08) and id (field 2, key byte 10) are separate values,
            /// and neither setter checks for duplicates or ranges.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uniqueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniqueId
            {
                get { return _uniqueId; }
                set { _uniqueId = value; }
            }
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// count and timeLeft are plain ints stored as received. Nothing here counts timeLeft
            /// down or keeps count above zero.
            /// </summary>
            private int _count = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            private int _timeLeft = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"timeLeft", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int timeLeft
            {
                get { return _timeLeft; }
                set { _timeLeft = value; }
            }
            /// <summary>
            /// With DataFormat.Default, a bool is written as a varint 0 or 1. False matches the
            /// default and is skipped, so only true appears, as key 28 followed by 01.
            /// </summary>
            private bool _isDailyRefresh = default(bool);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isDailyRefresh", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isDailyRefresh
            {
                get { return _isDailyRefresh; }
                set { _isDailyRefresh = value; }
            }
            /// <summary>
            /// Unknown fields read from the input are kept here and written back on output.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
