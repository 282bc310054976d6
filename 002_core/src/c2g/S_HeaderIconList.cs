/*
 * Pairs an icon type with a list of int icon ids, both sent as varint fields.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_HeaderIconList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A type of 0 equals the DefaultValue and is left out when written.
            /// </summary>
            private int _iconType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"iconType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int iconType
            {
                get { return _iconType; }
                set { _iconType = value; }
            }
            /// <summary>
            /// Not packed, so each id is written with its own tag byte 0x10 before its varint.
            /// Three ids 1, 2 and 3 take six bytes: 10 01 10 02 10 03. A negative id takes ten
            /// bytes under TwosComplement.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _iconList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(2, Name=@"iconList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> iconList
            {
                get { return _iconList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
