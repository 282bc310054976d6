/*
 * Carries four required fields, three ints and a string, that protobuf-net always writes. Every
 * encoded message therefore contains field numbers 1 through 4.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
namespace core.ReturnPlayerPannel
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _beginTime;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int beginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }
        private int _endTime;
        /// <summary>
        /// endTime is not checked against beginTime. A message with end before begin round-trips
        /// unchanged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        private int _activity;
        /// <summary>
        /// Required: an activity of 0 is still written as tag 24 followed by a zero byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"activity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int activity
        {
            get { return _activity; }
            set { _activity = value; }
        }
        private string _title;
        /// <summary>
        /// UTF-8 with a length prefix. Non-ASCII characters take two to four bytes each, so the
        /// encoded byte length can exceed the string's Length.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// Stores any undeclared fields from the incoming message so they are kept when it is
        /// written back.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
