/*
 * Defines the protobuf-net body nested in S_GuildTD_UpdateFightTimes: a single optional int
 * tdActivity in field 1, with no result code.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_UpdateFightTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Has no DefaultValue attribute, unlike most ints in these replies, and the field
            /// starts at 0. On the wire it is key byte 8 plus a varint, so a value of 3 takes two
            /// bytes.
            /// </summary>
            private int _tdActivity = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tdActivity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int tdActivity
            {
                get { return _tdActivity; }
                set { _tdActivity = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
