/*
 * Carries a single product code string under tag 1 in a protobuf-net body.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_NaverNotifyBuyCrystal
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Defaults to the empty string, which is not written; a reader that finds no tag 1
            /// gets "" rather than null. The value is opaque text with no format check here.
            /// </summary>
            private string _productCode = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"productCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string productCode
            {
                get { return _productCode; }
                set { _productCode = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
