/*
 * Declares c2g.S_UpdateAchieve.data, a protobuf-net message that wraps one optional
 * core.AchieveInfo.data. The outer class also carries a MsgID constant.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_UpdateAchieve
    {
        /// <summary>
        /// A const with no ProtoMember attribute, so protobuf-net never writes it into the message.
        /// </summary>
        public const int MsgID = 0x4a;

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Written only when set. A reader that sees no field 1 leaves achieveInfo null.
            /// </summary>
            private core.AchieveInfo.data _achieveInfo = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"achieveInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.AchieveInfo.data achieveInfo
            {
                get { return _achieveInfo; }
                set { _achieveInfo = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
