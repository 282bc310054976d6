/*
 * Records a player's standing on one level as four int fields of a protobuf-net message named
 * data: a level id, an evaluate score, an attempt count and a reset count. Every field defaults to
 * 0 and none is checked, so negative counts are stored exactly as given.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LevelProgress
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The wire carries field numbers 1 to 4, not the Name strings, so changing a number
            /// breaks reading of data written before. Field 1 holding 5 encodes as 08 05.
            /// </summary>
            private int _levelId = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"levelId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int levelId
            {
                get { return _levelId; }
                set { _levelId = value; }
            }
            private int _evaluate = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"evaluate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int evaluate
            {
                get { return _evaluate; }
                set { _evaluate = value; }
            }
            private int _attempts = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"attempts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int attempts
            {
                get { return _attempts; }
                set { _attempts = value; }
            }
            private int _resetCount = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"resetCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int resetCount
            {
                get { return _resetCount; }
                set { _resetCount = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
