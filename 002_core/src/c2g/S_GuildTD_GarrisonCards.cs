/*
 * Defines the protobuf-net body nested in S_GuildTD_GarrisonCards, which carries nothing but a
 * repeated list of long values named cardList.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_GarrisonCards
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The list is not packed, so each value is its own record: key byte 8 and then a
            /// varint, with ten bytes for any negative value. The list is never null, and readers
            /// append into it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<long> _cardList = new global::System.Collections.Generic.List<long>();
            [global::ProtoBuf.ProtoMember(1, Name=@"cardList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> cardList
            {
                get { return _cardList; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
