#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildWar_UpdateStrongHoldInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold _holdInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"holdInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildWar_UpdateStrongHoldInfo.strongHold holdInfo
            {
                get { return _holdInfo; }
                set { _holdInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"strongHold")]
        public class strongHold : global::ProtoBuf.IExtensible
        {
            private int _id = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
