/*
 * Holds four protobuf fields in the nested data class, tagged 1 to 4: a LoginResult, a 64-bit uid,
 * a session string and a plain integer status. Any of them may be absent, which leaves its initial
 * default.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2a
{
    public class R_Login
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.LoginResult _result = default(core.ProtoEnum.LoginResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public core.ProtoEnum.LoginResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private long _uid = default(long);
            /// <summary>
            /// A long as TwosComplement is a plain varint: uid 300 goes out as tag 0x10 then 0xAC
            /// 0x02, while a negative uid takes ten bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long uid
            {
                get { return _uid; }
                set { _uid = value; }
            }
            /// <summary>
            /// Empty by default, so a message without field 3 reads as "" rather than null.
            /// </summary>
            private string _sessionCode = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sessionCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string sessionCode
            {
                get { return _sessionCode; }
                set { _sessionCode = value; }
            }
            private int _status = default(int);
            /// <summary>
            /// status is a bare int, not an enum, so whatever number arrives is stored as is with
            /// no range check.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
