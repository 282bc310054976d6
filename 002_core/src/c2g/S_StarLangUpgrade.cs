/*
 * Returns a core.ProtoEnum.StarLengResult (result) followed by six ints (times, crit, critTimes,
 * change, preLevel and nowLevel) as fields 1 to 7 of a protobuf-net message named "data". Every
 * field is optional with a zero default, so only non-zero values are serialized and anything
 * missing decodes to zero.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_StarLangUpgrade
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.StarLengResult _result = default(core.ProtoEnum.StarLengResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.StarLengResult))]
            public core.ProtoEnum.StarLengResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _times = default(int);
            /// <summary>
            /// times is tag 2 (tag byte 0x10), written as a varint of the int's two's-complement
            /// bits, so 150 encodes as 0x10 0x96 0x01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int times
            {
                get { return _times; }
                set { _times = value; }
            }
            private int _crit = default(int);
            /// <summary>
            /// crit is tag 3 and critTimes is tag 4. Both follow the same varint rules, and 0 in
            /// either is omitted.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"crit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int crit
            {
                get { return _crit; }
                set { _crit = value; }
            }
            private int _critTimes = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"critTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int critTimes
            {
                get { return _critTimes; }
                set { _critTimes = value; }
            }
            private int _change = default(int);
            /// <summary>
            /// change is a plain int, so a negative change is legal in the type. With
            /// TwosComplement rather than ZigZag, though, it is sign-extended to 64 bits and takes
            /// ten bytes: -1 encodes as 0x28 followed by nine 0xFF bytes and then 0x01.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"change", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int change
            {
                get { return _change; }
                set { _change = value; }
            }
            private int _preLevel = default(int);
            /// <summary>
            /// preLevel (tag 6) and nowLevel (tag 7) are each stored exactly as given, with no
            /// check relating the two values.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"preLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int preLevel
            {
                get { return _preLevel; }
                set { _preLevel = value; }
            }
            private int _nowLevel = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"nowLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int nowLevel
            {
                get { return _nowLevel; }
                set { _nowLevel = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
