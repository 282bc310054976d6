/*
 * Declares the protobuf-net contract data inside NSTask: seven int fields at tags 1 to 5, 7 and 8,
 * plus a repeated list of core.UniformItem.data at tag 6. The scalar properties are plain get/set
 * wrappers, while the list is exposed read-only and the serializer fills it in place. A field's
 * identity on the wire is its tag number, so tags must not be reused or moved. Tags this contract
 * lacks are parked in the extension object.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class NSTask
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _awardID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"awardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int awardID
            {
                get { return _awardID; }
                set { _awardID = value; }
            }
            private int _openDay = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"openDay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int openDay
            {
                get { return _openDay; }
                set { _openDay = value; }
            }
            private int _achieveId = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"achieveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieveId
            {
                get { return _achieveId; }
                set { _achieveId = value; }
            }
            private int _status = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            private int _progress = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int progress
            {
                get { return _progress; }
                set { _progress = value; }
            }
            /// <summary>
            /// The list is created once and, being readonly, never replaced, so it is never null.
            /// Because there is no setter, protobuf-net appends each decoded item to it, so merging
            /// a second message into the same instance adds to the items already there instead of
            /// replacing them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.UniformItem.data> _itemList = new global::System.Collections.Generic.List<core.UniformItem.data>();
            /// <summary>
            /// There is no DefaultValue or IsRequired here, and an empty list writes nothing. Each
            /// element is written as its own length-prefixed sub-message under tag 6, so three
            /// items give three tag-6 entries.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, Name=@"itemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.UniformItem.data> itemList
            {
                get { return _itemList; }
            }
            private int _achieveCount = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"achieveCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int achieveCount
            {
                get { return _achieveCount; }
                set { _achieveCount = value; }
            }
            private int _curCount = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"curCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int curCount
            {
                get { return _curCount; }
                set { _curCount = value; }
            }
            /// <summary>
            /// Stays null until GetExtensionObject is called with createIfMissing true, which the
            /// library does when it meets an unknown tag during a read.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
