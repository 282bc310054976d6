/*
 * Builds packet 0x05/0x50, named for entering a trial level. The body has two ints, trialLevelType
 * at field 1 and diffculty at field 2. Make sets both on a new data instance and passes it with
 * the header pair to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_EnterTrialLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _trialLevelType = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"trialLevelType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int trialLevelType
            {
                get { return _trialLevelType; }
                set { _trialLevelType = value; }
            }
            /// <summary>
            /// The property and its protobuf Name both use the spelling diffculty. Encoding uses
            /// tag 2, not the name, so renaming the property changes nothing on the wire.
            /// </summary>
            private int _diffculty = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"diffculty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int diffculty
            {
                get { return _diffculty; }
                set { _diffculty = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0550_EnterTrialLevel
    {
        /// <summary>
        /// Values are not range-checked. A 0 in either field is the default and is left out of the
        /// encoded body.
        /// </summary>
        public static NetworkPacket Make(int _trialLevelType, int _diffculty)
        {
            C_EnterTrialLevel.data body = new C_EnterTrialLevel.data();
            body.trialLevelType = _trialLevelType;
            body.diffculty = _diffculty;
            return NetworkPacket.Create(0x05, 0x50, body);
        }
    }
}
