/*
 * Defines a message that lists core.SimpleFightReview.data records as repeated protobuf field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryArenaFightReviewList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Reviews keep the order in which they were added, because repeated elements are
            /// written and read one after another. Each review goes out under tag 0x0A as a
            /// length-prefixed block.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.SimpleFightReview.data> _reviews = new global::System.Collections.Generic.List<core.SimpleFightReview.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"reviews", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.SimpleFightReview.data> reviews
            {
                get { return _reviews; }
            }
            /// <summary>
            /// Holds fields the local contract does not know. The object is created only when it is
            /// first requested with createIfMissing set.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
