/*
 * Carries one season's record as a protobuf-net message named data, nested in an outer class that
 * serves only as its container. The message holds a season number, a state code, and begin and end
 * times as 64-bit values. Each property is a plain get/set over a field initialised to zero, so a
 * message that omits a field reads back as 0 for it.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class LadderSeasonInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _season = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"season", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int season
            {
                get { return _season; }
                set { _season = value; }
            }
            private int _state = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int state
            {
                get { return _state; }
                set { _state = value; }
            }
            /// <summary>
            /// Stored as a long, so the time values may go beyond the int range. As a plain varint,
            /// a value such as 300 goes out as the bytes AC 02 after the tag byte 18.
            /// </summary>
            private long _beginTime = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private long _endTime = 0;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
