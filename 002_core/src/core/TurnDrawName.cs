/*
 * Models a protobuf-net message of three strings and one int: name, aid, playerName and rewardName
 * under fields 1 to 4. Strings go on the wire as length-prefixed UTF-8 and the int as a varint.
 * All four carry default values, so empty or zero members are left out when writing.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TurnDrawName
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts as an empty string rather than null, so reading name on a fresh message, or
            /// one without field 1, yields "". As field 1 with wire type 2, the name "ab" is
            /// written 0A 02 61 62.
            /// </summary>
            private string _name = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// aid is the only numeric member here. Its key byte is 10, so aid 7 encodes as 10 07.
            /// </summary>
            private int _aid = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"aid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int aid
            {
                get { return _aid; }
                set { _aid = value; }
            }
            private string _playerName = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string playerName
            {
                get { return _playerName; }
                set { _playerName = value; }
            }
            private string _rewardName = "";
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rewardName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string rewardName
            {
                get { return _rewardName; }
                set { _rewardName = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
