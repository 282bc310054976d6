/*
 * Builds the 0c03 request, which carries one integer, rwdId: Make copies the argument into a new
 * data body and passes that body with 0x0c, 0x03 to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_FetchDailyOnlineAward
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at 0, the same as the DefaultValue attribute below, so a body that is left at
            /// 0 writes no rwdId field.
            /// </summary>
            private int _rwdId = default(int);
            /// <summary>
            /// Field 1 is a plain varint: rwdId 5 encodes as the bytes 08 05, and a negative id
            /// takes ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rwdId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rwdId
            {
                get { return _rwdId; }
                set { _rwdId = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0c03_FetchDailyOnlineAward
    {
        public static NetworkPacket Make(int _rwdId)
        {
            C_FetchDailyOnlineAward.data body = new C_FetchDailyOnlineAward.data();
            // The argument is copied unchecked, so 0 and negative ids go through as they are.
            body.rwdId = _rwdId;
            return NetworkPacket.Create(0x0c, 0x03, body);
        }
    }
}
