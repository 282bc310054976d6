/*
 * Reply carrying a list of int values as one repeated protobuf-net field on tag 1, with a store
 * for unknown tags.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetPlayerBorderList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is not marked packed, so each int is written with its own tag as a varint.
            /// Duplicates and order are kept as given, and a negative value costs ten bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _borderList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"borderList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> borderList
            {
                get { return _borderList; }
            }
            /// <summary>
            /// Store for unknown tags.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
