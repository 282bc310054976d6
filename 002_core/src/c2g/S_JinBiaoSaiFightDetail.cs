/*
 * Defines a protobuf reply with a general error result, a group number and an optional nested
 * fight review message in fields 1 to 3. The review is a reference that stays null unless the
 * sender supplied it.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_JinBiaoSaiFightDetail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// 0 is the default and is not written, so 0 is also what a missing group number
            /// decodes to.
            /// </summary>
            private int _groupNo = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"groupNo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupNo
            {
                get { return _groupNo; }
                set { _groupNo = value; }
            }
            /// <summary>
            /// Has no DefaultValue attribute. A null reference is simply not written, and a
            /// non-null one is sent as a length-prefixed nested message, so callers must check for
            /// null before reading it.
            /// </summary>
            private core.FightReviewInfo.data _fightDetail = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fightDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.FightReviewInfo.data fightDetail
            {
                get { return _fightDetail; }
                set { _fightDetail = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
