/*
 * Defines tdCardInfo, a top-level protobuf-net message in core.TDMineInfo. It holds one card's
 * sid, its current and maximum hp, and its current energy, as fields 1 to 4. tdCardList gathers
 * these into a repeated field.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core.TDMineInfo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"tdCardInfo")]
    public class tdCardInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// sid is a 64-bit value in field 1, written as a varint after key byte 08 and omitted when
        /// 0.
        /// </summary>
        private long _sid = default(long);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// curHp and maxHp are independent fields. Nothing here keeps curHp within 0 and maxHp, so
        /// values arrive exactly as sent.
        /// </summary>
        private int _curHp = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"curHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int curHp
        {
            get { return _curHp; }
            set { _curHp = value; }
        }
        private int _maxHp = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"maxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxHp
        {
            get { return _maxHp; }
            set { _maxHp = value; }
        }
        /// <summary>
        /// curEnergy is field 4, key byte 20, with no upper bound applied.
        /// </summary>
        private int _curEnergy = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"curEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int curEnergy
        {
            get { return _curEnergy; }
            set { _curEnergy = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
