#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class GuildLevelInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"mobInfo")]
        public class mobInfo : global::ProtoBuf.IExtensible
        {
            private int _refreshId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"refreshId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int refreshId
            {
                get { return _refreshId; }
                set { _refreshId = value; }
            }
            private int _curHp = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curHp
            {
                get { return _curHp; }
                set { _curHp = value; }
            }
            private int _maxHp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int maxHp
            {
                get { return _maxHp; }
                set { _maxHp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
