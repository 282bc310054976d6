/*
 * Returns two lists of the same card record type, kept apart only by tag, followed by two int
 * fields, givePer and cd, as a protobuf-net message; because both lists share a type, only the tag
 * (1 or 2) tells a reader which list an entry belongs to.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryMercenaryCards
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Readonly and never null; its entries arrive with key byte 0x0A.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.MercenaryCardInfo.data> _friendList = new global::System.Collections.Generic.List<core.MercenaryCardInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"friendList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.MercenaryCardInfo.data> friendList
            {
                get { return _friendList; }
            }
            /// <summary>
            /// Same element type as friendList, but its entries carry key byte 0x12 instead.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.MercenaryCardInfo.data> _recommendList = new global::System.Collections.Generic.List<core.MercenaryCardInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"recommendList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.MercenaryCardInfo.data> recommendList
            {
                get { return _recommendList; }
            }
            private int _givePer = 0;
            /// <summary>
            /// Field order on the wire follows tag numbers, so this int, at tag 3, comes after both
            /// lists.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"givePer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int givePer
            {
                get { return _givePer; }
                set { _givePer = value; }
            }
            private int _cd = 0;
            /// <summary>
            /// Key byte 0x20; a value of 0 also results when the field is absent from the message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int cd
            {
                get { return _cd; }
                set { _cd = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
