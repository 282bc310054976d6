/*
 * Defines the protobuf-net message S_RefreshVariable.data, which holds one nested
 * core.DailyRefreshValue.data in field 1 plus a store for unknown fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RefreshVariable
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null when field 1 is absent. Inside the setter, value means the incoming argument
            /// rather than this property, so the assignment stores the new message.
            /// </summary>
            private core.DailyRefreshValue.data _value = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.DailyRefreshValue.data value
            {
                get { return _value; }
                set { _value = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
