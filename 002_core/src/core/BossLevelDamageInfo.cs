/*
 * Records one player's damage against a boss level as a two-field protobuf-net message: playername
 * as a string on tag 1 and damage as an int on tag 2. Both are optional and are left out of the
 * output at their defaults of "" and 0.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class BossLevelDamageInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private string _playername = "";
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playername", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string playername
            {
                get { return _playername; }
                set { _playername = value; }
            }
            /// <summary>
            /// damage is a 32-bit int, so values past 2147483647 cannot be held. A negative damage
            /// would encode as a ten-byte varint under TwosComplement.
            /// </summary>
            private int _damage = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int damage
            {
                get { return _damage; }
                set { _damage = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
