/*
 * Declares c2g.S_TurnDrawPanel.data, a protobuf-net message with a nested
 * core.TurnDrawPanelInfo.data, a string, an int, and two repeated lists of core messages. Scalars
 * at their defaults are omitted on write. Lists are getter-only and filled in place while reading,
 * so the contract works the same whether a field is present or missing.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TurnDrawPanel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// DefaultValue(null) together with the null initializer means the panel info is
            /// written only when it is set. Callers get null when field 1 was missing.
            /// </summary>
            private core.TurnDrawPanelInfo.data _panelInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"panelInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.TurnDrawPanelInfo.data panelInfo
            {
                get { return _panelInfo; }
                set { _panelInfo = value; }
            }
            /// <summary>
            /// An empty string is skipped on write, and a missing field 2 reads back as "" rather
            /// than null.
            /// </summary>
            private string _luckName = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"luckName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string luckName
            {
                get { return _luckName; }
                set { _luckName = value; }
            }
            /// <summary>
            /// Omitted when 0. A negative value still works but is written as a ten-byte varint.
            /// </summary>
            private int _lastAid = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lastAid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lastAid
            {
                get { return _lastAid; }
                set { _lastAid = value; }
            }
            /// <summary>
            /// Field 4 holds core.DrawItem.data entries in wire order. Reading into an instance
            /// that already has items appends to them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.DrawItem.data> _drawList = new global::System.Collections.Generic.List<core.DrawItem.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"drawList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.DrawItem.data> drawList
            {
                get { return _drawList; }
            }
            /// <summary>
            /// Field 5 follows the same append rule, with core.TurnDrawName.data entries.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.TurnDrawName.data> _nameList = new global::System.Collections.Generic.List<core.TurnDrawName.data>();
            [global::ProtoBuf.ProtoMember(5, Name=@"nameList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.TurnDrawName.data> nameList
            {
                get { return _nameList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
