/*
 * Pairs an optional int at tag 1 with an optional bool at tag 2 in a protobuf-net message, both
 * omitted from the stream at their 0 or false default.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class EntertainInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _refId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refId
            {
                get { return _refId; }
                set { _refId = value; }
            }
            /// <summary>
            /// A bool written as varint 0 or 1 under key byte 16; false is skipped, so absence on
            /// the wire decodes to false.
            /// </summary>
            private bool _available = default(bool);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool available
            {
                get { return _available; }
                set { _available = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
