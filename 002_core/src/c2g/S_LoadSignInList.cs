/*
 * Carries sign-in status as a protobuf-net body: an int count under tag 1 and three bool flags
 * under tags 2 to 4. Each field is optional with a zero or false default, so an all-default
 * instance serializes to no bytes, and a reader fills any missing field with that default. The
 * flags are separate fields, and nothing here enforces a relation between them or the count.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_LoadSignInList
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Example: signInCount 5 with all flags false writes only tag 1, as key byte 0x08
            /// followed by varint 0x05.
            /// </summary>
            private int _signInCount = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"signInCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int signInCount
            {
                get { return _signInCount; }
                set { _signInCount = value; }
            }
            private bool _signedToday = default(bool);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"signedToday", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool signedToday
            {
                get { return _signedToday; }
                set { _signedToday = value; }
            }
            private bool _isVipRewardPickedUp = default(bool);
            /// <summary>
            /// As with the other flags, only true ever reaches the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"isVipRewardPickedUp", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool isVipRewardPickedUp
            {
                get { return _isVipRewardPickedUp; }
                set { _isVipRewardPickedUp = value; }
            }
            private bool _hasGetSignInCard = default(bool);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hasGetSignInCard", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool hasGetSignInCard
            {
                get { return _hasGetSignInCard; }
                set { _hasGetSignInCard = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
