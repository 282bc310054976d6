/*
 * Defines the protobuf-net contract S_GuildReceiveWelfare.data: a status in field 1 and a repeated
 * field 2 of core.UniformItem.data items.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildReceiveWelfare
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _result;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Created at construction and exposed without a setter. Decoding adds each field 2
            /// entry to this list in wire order, and an empty list sends no field 2 entries.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _items = new global::System.Collections.Generic.List<core.UniformItem.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> items
            {
                get { return _items; }
            }

            /// <summary>
            /// Holds fields the contract does not declare. It is created only when protobuf-net
            /// asks with createIfMissing true, so unknown data read in is written back out on
            /// re-serialization.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
