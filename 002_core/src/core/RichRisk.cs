#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class RichRisk
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ActivityInfo")]
        public class ActivityInfo : global::ProtoBuf.IExtensible
        {
            private long _beginTime = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private long _endTime = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private int _rankLimit = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rankLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int rankLimit
            {
                get { return _rankLimit; }
                set { _rankLimit = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Node")]
        public class Node : global::ProtoBuf.IExtensible
        {
            private int _x = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int x
            {
                get { return _x; }
                set { _x = value; }
            }
            private int _y = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int y
            {
                get { return _y; }
                set { _y = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
