/*
 * Wraps one bool, available, as protobuf field 1 of the nested data class.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2a
{
    public class R_UsernameCheck
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _available = default(bool);
            /// <summary>
            /// A bool goes out as varint 0 or 1. When field 1 is absent the value stays false,
            /// which looks the same as an explicit false.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
