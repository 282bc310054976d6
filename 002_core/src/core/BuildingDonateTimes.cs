/*
 * Pairs a buildingType with two donation counters, gold and crystal, as a three-field protobuf-net
 * message on int tags 1 to 3. Any tags it does not declare are kept in the extension slot.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class BuildingDonateTimes
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// No DefaultValue attributes appear in this class; the fields begin at 0 through their
            /// initializers. For example, buildingType = 2 is written as key 0x08 followed by 0x02.
            /// </summary>
            private int _buildingType = 0;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"buildingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int buildingType
            {
                get { return _buildingType; }
                set { _buildingType = value; }
            }
            private int _donateGoldCount = 0;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"donateGoldCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int donateGoldCount
            {
                get { return _donateGoldCount; }
                set { _donateGoldCount = value; }
            }
            private int _donateCrystalCount = 0;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"donateCrystalCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int donateCrystalCount
            {
                get { return _donateCrystalCount; }
                set { _donateCrystalCount = value; }
            }

            /// <summary>
            /// Unknown tags read from a peer are stored here and written back on re-serialization.
            /// The slot is created only when createIfMissing is true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
