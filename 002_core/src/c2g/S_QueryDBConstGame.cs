/*
 * Carries an integer version and a list of strings named values, as protobuf fields 1 and 2.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryDBConstGame
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A version of 0 is the default and is not written, so a receiver cannot tell it apart
            /// from an absent version.
            /// </summary>
            private int _version = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int version
            {
                get { return _version; }
                set { _version = value; }
            }
            /// <summary>
            /// Each string is its own tag 0x12 entry with a length prefix. Order is preserved, so
            /// an entry's position in the list is the only index a reader has for it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<string> _values = new global::System.Collections.Generic.List<string>();
            [global::ProtoBuf.ProtoMember(2, Name=@"values", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> values
            {
                get { return _values; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
