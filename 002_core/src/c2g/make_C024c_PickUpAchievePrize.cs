/*
 * Builds the 0x02/0x4c request holding a single 64-bit prizeSId, which Make sets and
 * NetworkPacket.Create wraps.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_PickUpAchievePrize
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _prizeSId = 0;
            /// <summary>
            /// Field 1 is a varint over the full long, with no DefaultValue attribute. A prizeSId
            /// of 300 encodes as 0x08 0xAC 0x02, and ids near long.MaxValue take nine bytes after
            /// the tag.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"prizeSId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long prizeSId
            {
                get { return _prizeSId; }
                set { _prizeSId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C024c_PickUpAchievePrize
    {
        public static NetworkPacket Make(long _prizeSId)
        {
            C_PickUpAchievePrize.data body = new C_PickUpAchievePrize.data();
            body.prizeSId = _prizeSId;
            return NetworkPacket.Create(0x02, 0x4c, body);
        }
    }
}
