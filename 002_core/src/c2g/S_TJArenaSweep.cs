/*
 * Protobuf-net message contract with an error-result enum in field 1 and three repeated integer
 * lists in fields 2 to 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TJArenaSweep
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The zero member of GeneralErrorResult is never written and is what a missing field 1
            /// reads as.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// These repeated ints are unpacked, so a golds list of 2 entries writes two separate
            /// field-2 tags, each followed by its varint.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _golds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"golds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> golds
            {
                get { return _golds; }
            }
            /// <summary>
            /// itemIds and itemCounts are independent repeated fields, and nothing in this class
            /// ties their lengths or order together, so readers pairing them by index must check
            /// Count on both.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _itemIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"itemIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> itemIds
            {
                get { return _itemIds; }
            }
            /// <summary>
            /// Readonly backing list; the serializer adds to it in place.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _itemCounts = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"itemCounts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> itemCounts
            {
                get { return _itemCounts; }
            }
            /// <summary>
            /// Lets protobuf-net keep fields it cannot map, so they survive a read-and-rewrite.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
