/*
 * Describes a refresh timer as a protobuf-net message with type, remainsec, timestamp and
 * flushIcon in fields 1 to 4. The properties only store and return values. Nothing here checks
 * them or converts between remainsec and timestamp.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class StoreRefreshTime
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _type = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// remainsec is an int. Because a 0 value is not written, a reader cannot tell a zero
            /// count from an absent field.
            /// </summary>
            private int _remainsec = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"remainsec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remainsec
            {
                get { return _remainsec; }
                set { _remainsec = value; }
            }
            /// <summary>
            /// timestamp is the only 64-bit member, so values beyond int range survive the round
            /// trip. As a varint, a value needing 35 bits takes five bytes, since each byte carries
            /// 7 bits.
            /// </summary>
            private long _timestamp = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long timestamp
            {
                get { return _timestamp; }
                set { _timestamp = value; }
            }
            /// <summary>
            /// flushIcon is a raw int in field 4 with key byte 20. It is written only when nonzero.
            /// </summary>
            private int _flushIcon = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"flushIcon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int flushIcon
            {
                get { return _flushIcon; }
                set { _flushIcon = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
