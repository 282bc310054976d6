/*
 * Carries one nested message and one string as a protobuf-net contract. Readers and writers reach
 * the fields only through the nested data type, by tag number.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CollectExchangePanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null until tag 1 is read; a null reference is not written, so the receiver sees it
            /// as absent rather than empty.
            /// </summary>
            private core.FCActivityInfo.data _collectInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"collectInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.FCActivityInfo.data collectInfo
            {
                get { return _collectInfo; }
                set { _collectInfo = value; }
            }
            /// <summary>
            /// Starts as the empty string, matching its DefaultValue, so an empty name is not
            /// written and an absent tag 2 reads back as empty. A null set here is skipped on write
            /// too.
            /// </summary>
            private string _exchangeActName = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"exchangeActName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string exchangeActName
            {
                get { return _exchangeActName; }
                set { _exchangeActName = value; }
            }
            /// <summary>
            /// Holds unknown-tag fields between read and write; it is filled lazily through
            /// GetExtensionObject.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
