/*
 * Describes a reply payload with an arena status and two integer times as a protocol-buffer
 * message handled by protobuf-net. The outer class holds no members and only scopes the nested
 * data type. That type carries three optional fields on tags 1 to 3, plus a store for tags it does
 * not know. A reader gets the default for any tag missing from the bytes.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GetGloryArenaInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1. Because of the DefaultValue attribute, a status equal to the enum's zero
            /// member is not written, and it reads back as that zero member.
            /// </summary>
            private core.ProtoEnum.GloryArenaStatus _status = default(core.ProtoEnum.GloryArenaStatus);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GloryArenaStatus))]
            public core.ProtoEnum.GloryArenaStatus status
            {
                get { return _status; }
                set { _status = value; }
            }
            /// <summary>
            /// Tags 2 and 3 are varints. A zero time is omitted, and a negative one takes ten bytes
            /// on the wire.
            /// </summary>
            private int _switchtime = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"switchtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int switchtime
            {
                get { return _switchtime; }
                set { _switchtime = value; }
            }
            private int _investtime = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"investtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int investtime
            {
                get { return _investtime; }
                set { _investtime = value; }
            }
            /// <summary>
            /// Keeps fields whose tags this class lacks, so a read-then-write round trip does not
            /// drop them. Extensible.GetExtensionObject creates it only when createIfMissing is
            /// true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
