/*
 * Groups two lists for a fight check message: cards of core.CardCheck.data under tag 1 and
 * monsters of core.MonsterCheck.data under tag 2. Both are get-only, so the serializer appends
 * decoded entries, and callers add to the lists rather than assign them.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class FightCheck
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Element order on the wire follows list order and reads back in the same order.
            /// Merging two payloads into one object concatenates the lists.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardCheck.data> _cards = new global::System.Collections.Generic.List<core.CardCheck.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"cards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardCheck.data> cards
            {
                get { return _cards; }
            }
            private readonly global::System.Collections.Generic.List<core.MonsterCheck.data> _monsters = new global::System.Collections.Generic.List<core.MonsterCheck.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"monsters", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.MonsterCheck.data> monsters
            {
                get { return _monsters; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
