/*
 * Declares a protobuf-net message that pairs a node with its info, both optional nested messages,
 * carried in the nested data class that the outer class only scopes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RichRiskNotifyNodeChanged
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.RichRisk.Node _node = null;
            /// <summary>
            /// node and info are each written as a length-prefixed sub-message, and only when they
            /// are not null: node under key 0x0A (field 1, wire type 2) and info under 0x12. After
            /// reading, either one may be null if the sender left it out.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"node", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.RichRisk.Node node
            {
                get { return _node; }
                set { _node = value; }
            }
            private core.RichRisk.NodeInfo _info = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RichRisk.NodeInfo info
            {
                get { return _info; }
                set { _info = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
