#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildTD_AddOrUpdateMine
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private c2g.S_GuildTD_AddOrUpdateMine.mineInfo _info = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public c2g.S_GuildTD_AddOrUpdateMine.mineInfo info
            {
                get { return _info; }
                set { _info = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"mineInfo")]
        public class mineInfo : global::ProtoBuf.IExtensible
        {
            private int _mineID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"mineID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int mineID
            {
                get { return _mineID; }
                set { _mineID = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
