#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_RichRiskMap
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.RichRiskResult _rslt = default(core.ProtoEnum.RichRiskResult);
            /// <summary>
            /// IsRequired false together with DefaultValue means a rslt equal to the enum's zero
            /// value is not written. A reader therefore cannot tell a zero that was sent from a
            /// field that is absent, and the same holds for mapIndex and mapCount.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rslt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.RichRiskResult))]
            public core.ProtoEnum.RichRiskResult rslt
            {
                get { return _rslt; }
                set { _rslt = value; }
            }
            private int _mapIndex = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mapIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mapIndex
            {
                get { return _mapIndex; }
                set { _mapIndex = value; }
            }
            private int _mapCount = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"mapCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mapCount
            {
                get { return _mapCount; }
                set { _mapCount = value; }
            }
            private core.RichRisk.Node _position = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.RichRisk.Node position
            {
                get { return _position; }
                set { _position = value; }
            }
            /// <summary>
            /// nodes has no setter, so protobuf-net adds one field-5 sub-message per element into
            /// this existing list. Merging into an instance that is already in use appends to the
            /// list rather than replacing it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.RichRisk.NodeInfo> _nodes = new global::System.Collections.Generic.List<core.RichRisk.NodeInfo>();
            [global::ProtoBuf.ProtoMember(5, Name=@"nodes", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.RichRisk.NodeInfo> nodes
            {
                get { return _nodes; }
            }
            /// <summary>
            /// Keeps fields whose tags this class does not know, so they survive a read followed by
            /// a rewrite; protobuf-net creates the object only when asked with createIfMissing
            /// true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
