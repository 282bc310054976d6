/*
 * Carries one activity record made of eight required scalars and a repeated int field, serialized
 * with protobuf-net. The scalars are always written, zeros included. The list is written as one
 * tagged entry per element and is absent from the message when empty. On deserialization, elements
 * are added to the list instance that already exists rather than replacing it, so goodTypes is
 * never null.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
using System.Collections.Generic;
namespace core.RSActivityInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private int _aid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"aid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int aid
        {
            get { return _aid; }
            set { _aid = value; }
        }
        private string _title;
        /// <summary>
        /// Strings travel as UTF-8 bytes behind a length prefix. A 10-character ASCII title costs 1
        /// tag byte, 1 length byte and 10 data bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }
        private int _beginTime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int beginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }
        private int _endTime;
        /// <summary>
        /// Nothing here checks that endTime is not before beginTime, or how endRebate relates to
        /// beginRebate. Any such range rule must be kept by the code that sets these values.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        private int _beginRebate;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"beginRebate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int beginRebate
        {
            get { return _beginRebate; }
            set { _beginRebate = value; }
        }
        private int _endRebate;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"endRebate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int endRebate
        {
            get { return _endRebate; }
            set { _endRebate = value; }
        }
        private int _store;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"store", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int store
        {
            get { return _store; }
            set { _store = value; }
        }
        private int _discount;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"discount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int discount
        {
            get { return _discount; }
            set { _discount = value; }
        }
        /// <summary>
        /// This list is readonly and created with the object, so the property never returns null
        /// and has no setter. Callers change its contents with Add or Clear, and decoding adds each
        /// incoming entry to this same list.
        /// </summary>
        private readonly List<int> _goodTypes = new List<int>();
        /// <summary>
        /// Without IsPacked, each element gets its own tag. Three small entries such as 1, 2, 3
        /// take six bytes: the tag (9 &lt;&lt; 3) = 72 followed by one value byte, three times
        /// over.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, Name=@"goodTypes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> goodTypes
        {
            get { return _goodTypes; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
