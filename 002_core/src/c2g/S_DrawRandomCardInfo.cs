/*
 * Holds one nested message as field 1 of a protobuf-net contract, with an extension store for
 * unknown fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_DrawRandomCardInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This member has no DefaultValue attribute, but a null reference is still not
            /// written. After deserializing it can therefore remain null.
            /// </summary>
            private core.RandomCardInfo.data _randomCardInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"randomCardInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RandomCardInfo.data randomCardInfo
            {
                get { return _randomCardInfo; }
                set { _randomCardInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
