/*
 * Holds a LoginResult enum and an int as fields 1 and 2 of a protobuf-net contract that also
 * stores any fields it does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_EnterGame
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The enum's zero member is the default, so a payload carrying it has no bytes for
            /// this field. A fresh instance reads back the same value.
            /// </summary>
            private core.ProtoEnum.LoginResult _result = default(core.ProtoEnum.LoginResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.LoginResult))]
            public core.ProtoEnum.LoginResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Written only when non-zero, under key byte 16. Negative values take ten bytes under
            /// TwosComplement.
            /// </summary>
            private int _enterLevel = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enterLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int enterLevel
            {
                get { return _enterLevel; }
                set { _enterLevel = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
