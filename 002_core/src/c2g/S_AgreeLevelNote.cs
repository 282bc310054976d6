/*
 * Declares the protobuf-net contract for S_AgreeLevelNote. Its nested data type carries a
 * core.ProtoEnum.AgreeLevelNoteResult result and three ints (levelId, noteId and agreeNum), tagged
 * 1 to 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_AgreeLevelNote
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Unlike the three int fields below, result has an explicit DefaultValue, so
            /// protobuf-net skips it when it equals the enum's default.
            /// </summary>
            private core.ProtoEnum.AgreeLevelNoteResult _result = default(core.ProtoEnum.AgreeLevelNoteResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.AgreeLevelNoteResult))]
            public core.ProtoEnum.AgreeLevelNoteResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// Initialized to 0 with no DefaultValue attribute. When field 2 is missing from the
            /// input, levelId stays 0.
            /// </summary>
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            /// <summary>
            /// Field 3 is written with key byte 0x18, so noteId 7 appears as 0x18 0x07.
            /// </summary>
            private int _noteId = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"noteId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int noteId
            {
                get { return _noteId; }
                set { _noteId = value; }
            }
            /// <summary>
            /// Field 4 uses key byte 0x20. A negative agreeNum takes ten bytes because of the
            /// TwosComplement format.
            /// </summary>
            private int _agreeNum = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"agreeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int agreeNum
            {
                get { return _agreeNum; }
                set { _agreeNum = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
