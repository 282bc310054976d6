/*
 * Defines a protobuf-net message named data with two optional booleans, needSign (1) and
 * needCheatCheck (2), and two optional strings, dynamicKey (3) and dynamicCheckKey (4). Every
 * field carries a DefaultValue attribute matching its initializer, so false flags and empty
 * strings are left off the wire and a reader that gets no such field keeps the initializer.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetDynamicKey
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _needSign = default(bool);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"needSign", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool needSign
            {
                get { return _needSign; }
                set { _needSign = value; }
            }
            private bool _needCheatCheck = default(bool);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"needCheatCheck", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool needCheatCheck
            {
                get { return _needCheatCheck; }
                set { _needCheatCheck = value; }
            }
            /// <summary>
            /// Written as length-prefixed UTF-8 text; a reader receiving no field 3 sees an empty
            /// string, not null, unless code assigns null.
            /// </summary>
            private string _dynamicKey = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dynamicKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string dynamicKey
            {
                get { return _dynamicKey; }
                set { _dynamicKey = value; }
            }
            /// <summary>
            /// Same encoding and empty-string default as dynamicKey, but under field number 4.
            /// </summary>
            private string _dynamicCheckKey = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"dynamicCheckKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string dynamicCheckKey
            {
                get { return _dynamicCheckKey; }
                set { _dynamicCheckKey = value; }
            }
            /// <summary>
            /// Keeps fields this contract does not declare so they are written back out.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
