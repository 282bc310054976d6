/*
 * Declares c2g.S_TreasureSelectCard.data, a protobuf-net message with a success flag and three
 * ints numbered 1 to 4. Each property maps to one optional field that can be set or read in any
 * order.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TreasureSelectCard
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A bool is a varint of 0 or 1. false matches the DefaultValue and is never written,
            /// so a missing field and an explicit false read the same.
            /// </summary>
            private bool _success = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"success", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// index, score and group start at 0 and have no DefaultValue attribute. The
            /// initializer supplies the value when a field is missing.
            /// </summary>
            private int _index = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int index
            {
                get { return _index; }
                set { _index = value; }
            }
            private int _score = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }
            private int _group = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"group", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int group
            {
                get { return _group; }
                set { _group = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
