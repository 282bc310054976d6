/*
 * Answers a player-name change with a SettingResult, the resulting name and a counter named
 * changeNameNum, carried in three protobuf-net fields of the nested data class.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_ChangePlayerName
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Varint enum in field 1, omitted when it equals value 0.
            /// </summary>
            private core.ProtoEnum.SettingResult _ret = default(core.ProtoEnum.SettingResult);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.SettingResult))]
            public core.ProtoEnum.SettingResult ret
            {
                get { return _ret; }
                set { _ret = value; }
            }
            /// <summary>
            /// Starts as the empty string instead of null, and because the DefaultValue attribute
            /// is also the empty string, an empty name is not written; a reply without field 2
            /// therefore still yields an empty, non-null name.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// Plain varint int; zero is left off the wire and restored as zero.
            /// </summary>
            private int _changeNameNum = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"changeNameNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int changeNameNum
            {
                get { return _changeNameNum; }
                set { _changeNameNum = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
