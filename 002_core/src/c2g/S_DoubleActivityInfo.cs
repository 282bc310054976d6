/*
 * Pairs two nested messages of the same type with two bool flags, as fields 1 to 4 of one
 * protobuf-net contract. The messages and flags are independent members, so nothing here ties a
 * flag to its matching message. A reader may get a flag set with a null message, or a message with
 * its flag false.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_DoubleActivityInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Null by default and omitted when null, so a reader should not assume it is present
            /// even when dropOpen is true.
            /// </summary>
            private core.DoubleActivityInfo.data _dropData = null;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dropData", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.DoubleActivityInfo.data dropData
            {
                get { return _dropData; }
                set { _dropData = value; }
            }
            /// <summary>
            /// Same type and rules as dropData, but under field number 2. Swapping the two numbers
            /// would make peers read each message into the other slot.
            /// </summary>
            private core.DoubleActivityInfo.data _challengeData = null;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"challengeData", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(null)]
            public core.DoubleActivityInfo.data challengeData
            {
                get { return _challengeData; }
                set { _challengeData = value; }
            }
            /// <summary>
            /// Both bools are skipped on write when false, matching their DefaultValue, so only
            /// true values cost wire bytes.
            /// </summary>
            private bool _dropOpen = default(bool);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dropOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool dropOpen
            {
                get { return _dropOpen; }
                set { _dropOpen = value; }
            }
            private bool _challengeOpen = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"challengeOpen", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool challengeOpen
            {
                get { return _challengeOpen; }
                set { _challengeOpen = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
