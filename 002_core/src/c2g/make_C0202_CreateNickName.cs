/*
 * A request body with a name string at tag 1 and an integer icon id at tag 2, filled by a factory
 * before it creates packet 0x02/0x02.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CreateNickName
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Initialized to string.Empty without a DefaultValue attribute. A body read without
            /// tag 1 keeps this empty string.
            /// </summary>
            private string _name = string.Empty;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// Varint at tag 2. A message lacking tag 2 leaves it at 0.
            /// </summary>
            private int _iconId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"iconId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int iconId
            {
                get { return _iconId; }
                set { _iconId = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0202_CreateNickName
    {
        /// <summary>
        /// Copies both arguments as given, with no length or range check, so Make("", 0) still
        /// produces a packet.
        /// </summary>
        public static NetworkPacket Make(string _name, int _iconId)
        {
            C_CreateNickName.data body = new C_CreateNickName.data();
            body.name = _name;
            body.iconId = _iconId;
            return NetworkPacket.Create(0x02, 0x02, body);
        }
    }
}
