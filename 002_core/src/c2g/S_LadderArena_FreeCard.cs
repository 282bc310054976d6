/*
 * Reply about free cards: a result code, the selected free cards and the next set, each held as a
 * list of card sub-messages. The two lists match the card fields of the ladder info reply, but
 * they sit under tags 2 and 3 here instead of 3 and 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LadderArena_FreeCard
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This field has no DefaultValue attribute and no initializer, but it still starts at
            /// the enum's zero value, like any unset field.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _ret;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.GeneralErrorResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// The selected cards decode into this readonly list in the order they were sent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _selectFreeCard = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"selectFreeCard", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> selectFreeCard
            {
                get { return _selectFreeCard; }
            }
            /// <summary>
            /// Differs from selectFreeCard only by tag; protobuf-net fills each list from its own
            /// tag, so swapping the tag numbers would swap the lists' contents.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardInfo.data> _nextFreeCard = new global::System.Collections.Generic.List<core.CardInfo.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"nextFreeCard", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardInfo.data> nextFreeCard
            {
                get { return _nextFreeCard; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
