/*
 * Builds the request sent with codes 0x19 and 0x03, whose only field is palaceId; Make copies its
 * argument into that field and passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_SearchLevel_FetchBigTreasure
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Field 1 as a varint: a palaceId of 5 is written as tag byte 0x08 followed by 0x05,
            /// while 0 is left out entirely.
            /// </summary>
            private int _palaceId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"palaceId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int palaceId
            {
                get { return _palaceId; }
                set { _palaceId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C1903_SearchLevel_FetchBigTreasure
    {
        /// <summary>
        /// No validation happens here; negatives and 0 pass through unchanged.
        /// </summary>
        public static NetworkPacket Make(int _palaceId)
        {
            C_SearchLevel_FetchBigTreasure.data body = new C_SearchLevel_FetchBigTreasure.data();
            body.palaceId = _palaceId;
            return NetworkPacket.Create(0x19, 0x03, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
