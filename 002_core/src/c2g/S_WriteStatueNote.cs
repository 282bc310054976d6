/*
 * A message body carrying a single result enum at protobuf tag 1, plus storage for any tags it
 * does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_WriteStatueNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts at the enum's zero value. Because DefaultValue names that same value, a zero
            /// result is omitted on write and is also what a reader gets when tag 1 is absent.
            /// </summary>
            private core.ProtoEnum.WrtieStatueNoteResult _eResult = default(core.ProtoEnum.WrtieStatueNoteResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"eResult", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.WrtieStatueNoteResult))]
            public core.ProtoEnum.WrtieStatueNoteResult eResult
            {
                get { return _eResult; }
                set { _eResult = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// Returns the extension holder, creating it only when createIfMissing is true, so it
            /// can be null otherwise.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
