/*
 * Carries client guide state as a protobuf-net body: an int group id plus two strings, triggerList
 * and finishList, under tags 1 to 3. Both lists travel as single strings rather than repeated
 * fields, so any splitting into items happens outside this class.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LoadClientGuide
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Zero is the default and is omitted on write.
            /// </summary>
            private int _groupId = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"groupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int groupId
            {
                get { return _groupId; }
                set { _groupId = value; }
            }
            /// <summary>
            /// Initialised to the empty string, so it reads back as "" rather than null when tag 2
            /// is absent; the setter itself accepts any value, null included.
            /// </summary>
            private string _triggerList = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"triggerList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string triggerList
            {
                get { return _triggerList; }
                set { _triggerList = value; }
            }
            private string _finishList = "";
            /// <summary>
            /// Has the same empty-string default as triggerList; an empty value equals the default
            /// and is not written.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"finishList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string finishList
            {
                get { return _finishList; }
                set { _finishList = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
