/*
 * Builds a packet with one boolean flag, reload, at tag 1, created with the pair 0x06, 0x21.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_RefreshArenaDefenders
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private bool _reload = default(bool);
            /// <summary>
            /// A bool is written as varint 0 or 1. False equals the DefaultValue, so Make(false)
            /// produces an empty body, which the reader sees the same as a missing field.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"reload", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool reload
            {
                get { return _reload; }
                set { _reload = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }

    public class make_C0621_RefreshArenaDefenders
    {
        /// <summary>
        /// Each call creates a new body, so packets from separate calls share no state.
        /// </summary>
        public static NetworkPacket Make(bool _reload)
        {
            C_RefreshArenaDefenders.data body = new C_RefreshArenaDefenders.data();
            body.reload = _reload;
            return NetworkPacket.Create(0x06, 0x21, body);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
