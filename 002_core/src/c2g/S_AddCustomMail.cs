/*
 * Declares the protobuf-net contract for S_AddCustomMail, a message whose nested data type holds
 * one optional core.MailInfo record named newMail.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AddCustomMail
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Sent as field 1, with key byte 0x0A followed by the record's byte length. Leaving it
            /// null produces an empty message.
            /// </summary>
            private core.MailInfo.data _newMail = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"newMail", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.MailInfo.data newMail
            {
                get { return _newMail; }
                set { _newMail = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
