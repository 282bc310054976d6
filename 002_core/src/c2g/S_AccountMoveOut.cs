/*
 * Holds three fields: an int ret at tag 1, a string pwd at tag 2 and an int remain at tag 3. Each
 * has a DefaultValue matching its initial value, so fields left unset are omitted.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AccountMoveOut
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _ret = default(int);
            /// <summary>
            /// ret is a plain int rather than an enum, so any number received is kept without a
            /// range check.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            private string _pwd = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pwd", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string pwd
            {
                get { return _pwd; }
                set { _pwd = value; }
            }
            private int _remain = default(int);
            /// <summary>
            /// remain 3 encodes as 0x18 0x03. With ret 0 and pwd "" left out, those two bytes are
            /// the whole message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"remain", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int remain
            {
                get { return _remain; }
                set { _remain = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
