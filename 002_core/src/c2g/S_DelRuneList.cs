/*
 * Declares a protobuf-net message with two repeated int lists, runeIds in field 1 and countList in
 * field 2. Both are created once and filled in place when decoding.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_DelRuneList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private readonly global::System.Collections.Generic.List<int> _runeIds = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// No IsPacked is set, so each id is written as its own field-1 entry; for example, ids
            /// 3 and 7 become two separate tag-plus-value pairs.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name=@"runeIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> runeIds
            {
                get { return _runeIds; }
            }
            private readonly global::System.Collections.Generic.List<int> _countList = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// countList is encoded and decoded independently of runeIds, so any pairing of
            /// positions between the two lists is up to the code that fills and reads them.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, Name=@"countList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> countList
            {
                get { return _countList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
