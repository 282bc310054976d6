/*
 * Holds four optional int values (achieved, consumeLimit, id and rewards) at field numbers 1 to 4
 * as a protobuf-net message. Each defaults to 0, and 0 is omitted on write. A message with all
 * four at 0 therefore serializes to no bytes apart from any stored extension fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class ConsumeActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field numbers, not declaration order, identify members on the wire. Renaming a
            /// property keeps data written earlier readable, but renumbering any of these four
            /// breaks it.
            /// </summary>
            private int _achieved = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achieved", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieved
            {
                get { return _achieved; }
                set { _achieved = value; }
            }
            /// <summary>
            /// consumeLimit and achieved are stored independently, and the class does no comparison
            /// between them.
            /// </summary>
            private int _consumeLimit = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"consumeLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int consumeLimit
            {
                get { return _consumeLimit; }
                set { _consumeLimit = value; }
            }
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// A negative value here would cost ten bytes, since TwosComplement sign-extends it to
            /// a 64-bit varint.
            /// </summary>
            private int _rewards = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rewards
            {
                get { return _rewards; }
                set { _rewards = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
