/*
 * Pairs a rank type with an int state in a protobuf-net message. The type is always sent. The
 * state is sent only when nonzero.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code
using ProtoBuf;
using System;
namespace core.RankSystemState
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
    public class data : global::ProtoBuf.IExtensible
    {  
        private core.ProtoEnum.RankSystemType _rankType;
        /// <summary>
        /// The enum travels as the varint of its numeric value. Because it is required, it is
        /// written even when that value is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rankType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public core.ProtoEnum.RankSystemType rankType
        {
            get { return _rankType; }
            set { _rankType = value; }
        }
        private int _state = default(int);
        /// <summary>
        /// Omitted when 0, so a reader cannot tell state 0 from a message that lacks field 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// Stores unrecognised fields so a decode-then-encode round trip keeps them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
#endregion
#pragma warning restore CS1591, CS0612, CS3021
