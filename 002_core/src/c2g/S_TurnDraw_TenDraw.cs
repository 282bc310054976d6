/*
 * Declares c2g.S_TurnDraw_TenDraw.data, a protobuf-net message with a GeneralErrorResult, an int
 * and a repeated int list. The scalars follow the zero-is-omitted rule, and the list is filled in
 * place while reading.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_TurnDraw_TenDraw
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// This is omitted when it is the enum's zero value, and that zero value is also what a
            /// reader gets when field 1 is missing.
            /// </summary>
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Both 0 and a missing field 2 read back as 0.
            /// </summary>
            private int _lastAid = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lastAid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lastAid
            {
                get { return _lastAid; }
                set { _lastAid = value; }
            }
            /// <summary>
            /// Field 3 is a repeated, non-packed int, so each value gets its own tag and varint.
            /// Entries keep their wire order, duplicates included, and are appended to any values
            /// already in the list. An empty list adds no bytes.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _ids = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(3, Name=@"ids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> ids
            {
                get { return _ids; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
