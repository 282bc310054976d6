/*
 * Packs five numeric values (rev, time, dstOffset, timezoneRawOffset and openServer) into a
 * protobuf-net message named "data" under tags 1 to 5. Three are int and two, time and openServer,
 * are long. All use plain varint encoding, and each is omitted when it equals 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_ServerVersion
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _rev = default(int);
            /// <summary>
            /// rev is tag 1, and a rev of 0 is not sent, so a missing field and a zero revision
            /// decode the same.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rev
            {
                get { return _rev; }
                set { _rev = value; }
            }
            private long _time = default(long);
            /// <summary>
            /// time is a long, so values past the int range, such as 5,000,000,000, still fit. Such
            /// a value needs 33 bits and so takes five varint bytes, and a negative value takes
            /// ten.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long time
            {
                get { return _time; }
                set { _time = value; }
            }
            private int _dstOffset = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dstOffset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dstOffset
            {
                get { return _dstOffset; }
                set { _dstOffset = value; }
            }
            private int _timezoneRawOffset = default(int);
            /// <summary>
            /// timezoneRawOffset is tag 4. The int type allows negative values, but under
            /// TwosComplement each one is sign-extended and costs ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"timezoneRawOffset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int timezoneRawOffset
            {
                get { return _timezoneRawOffset; }
                set { _timezoneRawOffset = value; }
            }
            private long _openServer = default(long);
            /// <summary>
            /// openServer is tag 5, with tag byte 0x28, and is encoded the same way as time.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"openServer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long openServer
            {
                get { return _openServer; }
                set { _openServer = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
