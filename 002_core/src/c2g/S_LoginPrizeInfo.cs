/*
 * Carries login-prize entries as a protobuf-net body with a single repeated
 * core.LoginPrizeInfo.data list under tag 1.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LoginPrizeInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The element type shares the outer class's short name but lives in core; the list
            /// starts empty and grows only through Add on the getter's result.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.LoginPrizeInfo.data> _prizeInfoList = new global::System.Collections.Generic.List<core.LoginPrizeInfo.data>();
            [global::ProtoBuf.ProtoMember(1, Name=@"prizeInfoList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.LoginPrizeInfo.data> prizeInfoList
            {
                get { return _prizeInfoList; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
