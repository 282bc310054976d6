#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CleanSweeping
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// count is field 2, written as key 0x10 and a varint, so a count of 10 becomes 10 0A.
            /// A negative count takes ten bytes because no zigzag encoding is used.
            /// </summary>
            private int _count = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0512_CleanSweeping
    {
        public static NetworkPacket Make(int _levelId, int _count)
        {
            // Make passes both ints through unchanged, and any limit on count is not checked here.
            C_CleanSweeping.data body = new C_CleanSweeping.data();
            body.levelId = _levelId;
            body.count = _count;
            return NetworkPacket.Create(0x05, 0x12, body);
        }
    }
}
