/*
 * Holds a protobuf-net message named data with one repeated int field, buffList, at field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetAdditionBuffList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Not packed: each int is written with its own field-1 tag, so a list of [4, 7]
            /// becomes two tag/value pairs; decoding appends to this never-null list.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _buffList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(1, Name=@"buffList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> buffList
            {
                get { return _buffList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
