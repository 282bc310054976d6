/*
 * Defines the protobuf-net contract S_GuildMercenaryCardAddOrUpdate.data, wrapping one
 * core.MercenaryCardInfo.data in field 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildMercenaryCardAddOrUpdate
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The only member. It stays null when field 1 is absent, so a decoded message may
            /// carry no card and handlers must check for null.
            /// </summary>
            private core.MercenaryCardInfo.data _card = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"card", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.MercenaryCardInfo.data card
            {
                get { return _card; }
                set { _card = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
