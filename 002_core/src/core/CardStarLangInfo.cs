#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CardStarLangInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A level of 0 is not written. After a read, a record that carried only zeros has the
            /// same contents as a freshly constructed one.
            /// </summary>
            private int _starLangLevel = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"starLangLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int starLangLevel
            {
                get { return _starLangLevel; }
                set { _starLangLevel = value; }
            }
            private int _lightenLevel = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"lightenLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lightenLevel
            {
                get { return _lightenLevel; }
                set { _lightenLevel = value; }
            }
            private int _starLangValue = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"starLangValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int starLangValue
            {
                get { return _starLangValue; }
                set { _starLangValue = value; }
            }
            /// <summary>
            /// Keeps any tags this class does not declare, so that they are written back out when
            /// the record is serialized again.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
