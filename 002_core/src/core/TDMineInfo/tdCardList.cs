/*
 * Wraps a list of tdCardInfo entries in one protobuf-net message, with each card written as a
 * separate repeated field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core.TDMineInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"tdCardList")]
    public class tdCardList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is getter-only and created up front, so it is never null. An empty list
        /// produces an empty message, and reading appends each field-1 entry (key byte 0A) in wire
        /// order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> _cardHp = new global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo>();
        [global::ProtoBuf.ProtoMember(1, Name=@"cardHp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<core.TDMineInfo.tdCardInfo> cardHp
        {
            get { return _cardHp; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
