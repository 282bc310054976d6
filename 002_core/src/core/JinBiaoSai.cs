#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class JinBiaoSai
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"fightRecordInfo")]
        public class fightRecordInfo : global::ProtoBuf.IExtensible
        {
            private int _roomNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"roomNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int roomNo
            {
                get { return _roomNo; }
                set { _roomNo = value; }
            }
            private long _createTime = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"createTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long createTime
            {
                get { return _createTime; }
                set { _createTime = value; }
            }
            private string _winName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"winName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string winName
            {
                get { return _winName; }
                set { _winName = value; }
            }
            private int _winPower = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"winPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int winPower
            {
                get { return _winPower; }
                set { _winPower = value; }
            }
            private string _loserName = "";
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"loserName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string loserName
            {
                get { return _loserName; }
                set { _loserName = value; }
            }
            private int _loserPower = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"loserPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int loserPower
            {
                get { return _loserPower; }
                set { _loserPower = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"roomInfo")]
        public class roomInfo : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"groupInfo")]
        public class groupInfo : global::ProtoBuf.IExtensible
        {
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"roomEvent")]
        public class roomEvent : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
