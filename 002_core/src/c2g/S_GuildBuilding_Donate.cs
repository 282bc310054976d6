/*
 * Declares a protobuf-net message with a GeneralErrorResult code, an integer donate value, and two
 * optional nested messages: a core.GuildBuildingInfo.data as field 3 and a
 * core.BuildingDonateTimes.data as field 4. These nested types are the same ones carried as lists
 * by the guild building info and donate-times messages, but only one entry of each fits here.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_GuildBuilding_Donate
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private core.ProtoEnum.GeneralErrorResult _result = default(core.ProtoEnum.GeneralErrorResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.GeneralErrorResult))]
            public core.ProtoEnum.GeneralErrorResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            private int _donate = default(int);
            /// <summary>
            /// Zero is omitted, and values from 1 to 127 take one byte after tag byte 0x10.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"donate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int donate
            {
                get { return _donate; }
                set { _donate = value; }
            }
            /// <summary>
            /// Null by default and not written while null. A reader must check both building and
            /// donateTimes before use, as either can be absent independently.
            /// </summary>
            private core.GuildBuildingInfo.data _building = null;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"building", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.GuildBuildingInfo.data building
            {
                get { return _building; }
                set { _building = value; }
            }
            private core.BuildingDonateTimes.data _donateTimes = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"donateTimes", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public core.BuildingDonateTimes.data donateTimes
            {
                get { return _donateTimes; }
                set { _donateTimes = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
