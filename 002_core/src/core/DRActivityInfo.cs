/*
 * Wraps another message as a protobuf-net contract. It has two ints, openDay and dtEnd, at fields
 * 1 and 2, plus an optional nested ARActivityInfo.data sub-message at field 3.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class DRActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _openDay = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"openDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int openDay
            {
                get { return _openDay; }
                set { _openDay = value; }
            }
            /// <summary>
            /// dtEnd is a 32-bit int, so it cannot hold values above 2147483647. A value of 0 is
            /// omitted on write.
            /// </summary>
            private int _dtEnd = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dtEnd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dtEnd
            {
                get { return _dtEnd; }
                set { _dtEnd = value; }
            }
            /// <summary>
            /// Defaults to null and stays null when field 3 is absent, so callers must check it
            /// before reading through it. A null value is not written. A non-null one is written as
            /// a length-delimited sub-message with tag 0x1A ((3 &lt;&lt; 3) | 2).
            /// </summary>
            private core.ARActivityInfo.data _activity = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.ARActivityInfo.data activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
