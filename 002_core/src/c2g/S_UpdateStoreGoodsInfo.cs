#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateStoreGoodsInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Zero is the default, so a zero storeType is left off the wire. A message without tag
            /// 1 also reads back as zero, so the two cases cannot be told apart.
            /// </summary>
            private int _storeType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"storeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int storeType
            {
                get { return _storeType; }
                set { _storeType = value; }
            }
            private int _uniqueId = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"uniqueId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int uniqueId
            {
                get { return _uniqueId; }
                set { _uniqueId = value; }
            }
            /// <summary>
            /// Null means absent. A null info writes no tag 3, and reading a message that lacks tag
            /// 3 leaves it null, so readers must check for null before using it.
            /// </summary>
            private core.StoreGoodsInfo.data _info = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"info", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.StoreGoodsInfo.data info
            {
                get { return _info; }
                set { _info = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
