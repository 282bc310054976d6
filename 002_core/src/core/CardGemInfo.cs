#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CardGemInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _useSignetRefId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"useSignetRefId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int useSignetRefId
            {
                get { return _useSignetRefId; }
                set { _useSignetRefId = value; }
            }
            /// <summary>
            /// The list is readonly and has only a getter, so protobuf-net adds decoded items to
            /// the existing list. Deserializing into an instance that already holds items appends
            /// to them rather than replacing them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _gemSids = new global::System.Collections.Generic.List<long>();
            /// <summary>
            /// The field is not marked packed, so each element is written with its own key. An
            /// empty list writes nothing, and on read it stays empty.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name=@"gemSids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> gemSids
            {
                get { return _gemSids; }
            }
            private readonly global::System.Collections.Generic.List<int> _gemRefIds = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"gemRefIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> gemRefIds
            {
                get { return _gemRefIds; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
