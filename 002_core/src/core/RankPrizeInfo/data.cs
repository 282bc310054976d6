/*
 * Maps a rank span to a reward record using four required ints. protobuf-net always writes all
 * four, zeros included.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
namespace core.RankPrizeInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _refid;
        /// <summary>
        /// Required like the rest: a refid of 0 is still sent as tag 8 plus a zero byte, so the
        /// field is always present on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"refid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int refid
        {
            get { return _refid; }
            set { _refid = value; }
        }
        private int _fromRank;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"fromRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int fromRank
        {
            get { return _fromRank; }
            set { _fromRank = value; }
        }
        private int _toRank;
        /// <summary>
        /// fromRank and toRank are stored as given. The class does not check their order or whether
        /// the ends are inclusive, so a span such as 1 to 10 means whatever the code reading these
        /// values decides.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"toRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int toRank
        {
            get { return _toRank; }
            set { _toRank = value; }
        }
        private int _mailID;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"mailID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mailID
        {
            get { return _mailID; }
            set { _mailID = value; }
        }
        /// <summary>
        /// Holds any unknown fields received with this message so they are written back out
        /// unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
