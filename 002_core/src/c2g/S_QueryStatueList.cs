/*
 * Pairs an int type code with a list of statue records in a protobuf-net message, the code at tag
 * 1 and the records repeated at tag 2; the code is a plain int, and this class does not limit it
 * to any set of values.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_QueryStatueList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _eStatueType = default(int);
            /// <summary>
            /// Left off the wire when 0 because of the DefaultValue attribute, so a receiver cannot
            /// tell 0 apart from unset.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eStatueType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int eStatueType
            {
                get { return _eStatueType; }
                set { _eStatueType = value; }
            }
            /// <summary>
            /// Readonly and never null; each record gets key byte 0x12.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.DTStatueInfo.data> _vStatueList = new global::System.Collections.Generic.List<core.DTStatueInfo.data>();
            [global::ProtoBuf.ProtoMember(2, Name=@"vStatueList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.DTStatueInfo.data> vStatueList
            {
                get { return _vStatueList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
