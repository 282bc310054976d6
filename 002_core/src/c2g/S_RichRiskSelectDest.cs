/*
 * Declares a protobuf-net message with a rslt code, a prize integer and an optional dest node,
 * carried in the nested data class that the outer class only scopes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RichRiskSelectDest
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.RichRiskResult _rslt = default(core.ProtoEnum.RichRiskResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rslt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RichRiskResult))]
            public core.ProtoEnum.RichRiskResult rslt
            {
                get { return _rslt; }
                set { _rslt = value; }
            }
            /// <summary>
            /// prize is a varint under key 0x10. A value of 0 is omitted, so after reading, 0 and
            /// an absent prize cannot be told apart.
            /// </summary>
            private int _prize = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"prize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int prize
            {
                get { return _prize; }
                set { _prize = value; }
            }
            /// <summary>
            /// dest has no DefaultValue but is still written only when not null, and a reader left
            /// without field 3 sees null.
            /// </summary>
            private core.RichRisk.Node _dest = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dest", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RichRisk.Node dest
            {
                get { return _dest; }
                set { _dest = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
