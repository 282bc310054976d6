/*
 * Reports a single mail pick-up as a protobuf-net message with three optional fields: a success
 * flag, the mail's long id and a long pick-up time. Any field equal to its declared default is not
 * written, so the reader falls back to the same default.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_PickUpMail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// false is the default, so only a true flag produces bytes on the wire.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// Sent as a varint behind header 0x10. For example, 300 becomes 0x10 0xAC 0x02, and 0
            /// is skipped.
            /// </summary>
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// Tag 3 with wire type 0 gives header byte 0x18. Any long fits as a varint of up to
            /// ten bytes, and a value of 0 is treated as absent.
            /// </summary>
            private long _pickUpTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pickUpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long pickUpTime
            {
                get { return _pickUpTime; }
                set { _pickUpTime = value; }
            }
            /// <summary>
            /// Keeps fields with unknown tags so they are written back out, and is created only
            /// when asked for.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
