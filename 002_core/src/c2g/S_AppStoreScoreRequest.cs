/*
 * Declares the protobuf-net contract for S_AppStoreScoreRequest, whose nested data type carries a
 * single bool named open as field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AppStoreScoreRequest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A bool goes out as varint 0 or 1 under key byte 0x08. False equals the DefaultValue,
            /// so only true is ever written, and absence reads as false.
            /// </summary>
            private bool _open = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"open", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool open
            {
                get { return _open; }
                set { _open = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
