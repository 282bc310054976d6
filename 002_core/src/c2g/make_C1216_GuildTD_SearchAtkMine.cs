/*
 * Builds the request paired 0x12, 0x16, whose body is one flag that Make sets from its only
 * argument.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_GuildTD_SearchAtkMine
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A bool with DataFormat.Default is a varint of 0 or 1. False also matches the field's
            /// initial value and the value a reader assumes when tag 1 is absent.
            /// </summary>
            private bool _isFree = false;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isFree", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool isFree
            {
                get { return _isFree; }
                set { _isFree = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C1216_GuildTD_SearchAtkMine
    {
        public static NetworkPacket Make(bool _isFree)
        {
            C_GuildTD_SearchAtkMine.data body = new C_GuildTD_SearchAtkMine.data();
            body.isFree = _isFree;
            return NetworkPacket.Create(0x12, 0x16, body);
        }
    }
}
