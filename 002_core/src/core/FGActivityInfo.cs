/*
 * Packs activity settings into a protobuf-net message: endTime at tag 1, beginTime at tag 2, a
 * title string, a repeated integer showCardId, and an integer rankLimit. The serializer sets the
 * scalars through their setters and fills showCardId by appending to the list created here. Tags,
 * not declaration order, identify each value on the wire.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FGActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Here endTime takes tag 1, while FCActivityInfo puts beginTime at tag 1. The two
            /// messages therefore cannot be read as one another, even though their fields look
            /// alike.
            /// </summary>
            private int _endTime = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private int _beginTime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private string _title = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string title
            {
                get { return _title; }
                set { _title = value; }
            }
            /// <summary>
            /// The field is not packed, so each card id is written with its own tag 4 key, and ten
            /// ids cost ten keys. Deserializing into an existing object appends to the ids it
            /// already holds.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _showCardId = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"showCardId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> showCardId
            {
                get { return _showCardId; }
            }
            /// <summary>
            /// rankLimit is a plain int at tag 5. A zero limit is not written and reads back as
            /// zero, so an absent limit and a zero limit look the same.
            /// </summary>
            private int _rankLimit = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"rankLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rankLimit
            {
                get { return _rankLimit; }
                set { _rankLimit = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
