#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class CardTeamUpdateInfo
    {
        /// <summary>
        /// The contract name "msg" sets the message name that protobuf-net uses for this type. It
        /// differs from the "data" name used by the other card records.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"msg")]
        public class msg : global::ProtoBuf.IExtensible
        {
            private long _sId = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long sId
            {
                get { return _sId; }
                set { _sId = value; }
            }
            /// <summary>
            /// If oldExp and currExp are both 0 they are both omitted. A receiver then gets zeros
            /// that it cannot tell apart from the fields not being sent at all.
            /// </summary>
            private int _oldExp = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"oldExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int oldExp
            {
                get { return _oldExp; }
                set { _oldExp = value; }
            }
            private int _currExp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"currExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int currExp
            {
                get { return _currExp; }
                set { _currExp = value; }
            }
            /// <summary>
            /// The grade pair is independent of the exp pair. For example, oldGrade 3 and currGrade
            /// 3 with oldExp 10 and currExp 40 encode a gain in exp with no change in grade.
            /// </summary>
            private int _oldGrade = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"oldGrade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int oldGrade
            {
                get { return _oldGrade; }
                set { _oldGrade = value; }
            }
            private int _currGrade = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"currGrade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int currGrade
            {
                get { return _currGrade; }
                set { _currGrade = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
