/*
 * Records one awarded draw slot for protobuf-net: an int gridNo at field 1 and a name string at
 * field 2. Both are optional and are omitted when 0 or empty.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CrystalDrawAwarded
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A gridNo of 0 is not written, so a slot numbered 0 arrives as an unset field and
            /// reads back as the same 0.
            /// </summary>
            private int _gridNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"gridNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int gridNo
            {
                get { return _gridNo; }
                set { _gridNo = value; }
            }
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// Keeps field numbers beyond 1 and 2 so that a decoded record can be re-sent
            /// unchanged.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
