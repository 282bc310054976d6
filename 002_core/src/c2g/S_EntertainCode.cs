/*
 * Groups a string code, two int counters and a repeated list of nested messages into one
 * protobuf-net contract, as fields 1 to 4. The scalars have setters. The list is exposed read-only
 * and filled in place during deserialization.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_EntertainCode
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts as an empty string rather than null, and the DefaultValue is also the empty
            /// string. An empty code is therefore not written, and a fresh read yields empty, not
            /// null.
            /// </summary>
            private string _code = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string code
            {
                get { return _code; }
                set { _code = value; }
            }
            /// <summary>
            /// Zero is omitted; a count of 300 costs two value bytes after key byte 16.
            /// </summary>
            private int _useNum = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"useNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int useNum
            {
                get { return _useNum; }
                set { _useNum = value; }
            }
            /// <summary>
            /// Written under field 3 with key byte 24, following the same varint rules as useNum.
            /// </summary>
            private int _lvTenUseNum = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lvTenUseNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int lvTenUseNum
            {
                get { return _lvTenUseNum; }
                set { _lvTenUseNum = value; }
            }
            /// <summary>
            /// Elements are appended to this list as they arrive, each under key byte 34. Reusing
            /// an instance for a second read keeps the earlier entries.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.EntertainInfo.data> _rewardList = new global::System.Collections.Generic.List<core.EntertainInfo.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"rewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.EntertainInfo.data> rewardList
            {
                get { return _rewardList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
