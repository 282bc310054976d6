/*
 * Carries card updates, a level id, experience, prizes, stars and two outcome fields in a
 * protobuf-net contract. Both lists are read-only and fill by appending, while the scalars fall
 * back to zero or false when their tags are missing. Only tag numbers go on the binary wire, so
 * property order in the class does not matter but the numbers must match the other side.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace c2g
{
    public class S_CommitFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Tag 1 is repeated, with one length-delimited record per element; the list is never
            /// null and an empty one writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.CardTeamUpdateInfo.msg> _cardInfos = new global::System.Collections.Generic.List<core.CardTeamUpdateInfo.msg>();
            [global::ProtoBuf.ProtoMember(1, Name=@"cardInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.CardTeamUpdateInfo.msg> cardInfos
            {
                get { return _cardInfos; }
            }
            /// <summary>
            /// Zero is the default, so a level id of 0 is not written and cannot be told apart from
            /// an absent one.
            /// </summary>
            private int _levelID = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"levelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelID
            {
                get { return _levelID; }
                set { _levelID = value; }
            }
            private int _addExp = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"addExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int addExp
            {
                get { return _addExp; }
                set { _addExp = value; }
            }
            /// <summary>
            /// Appended to on read just like cardInfos; deserializing into a reused instance adds
            /// to the prizes already there.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightPrize.data> _prizeList = new global::System.Collections.Generic.List<core.FightPrize.data>();
            [global::ProtoBuf.ProtoMember(4, Name=@"prizeList", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightPrize.data> prizeList
            {
                get { return _prizeList; }
            }
            private int _star = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }
            /// <summary>
            /// The Name string is not sent on the binary wire, only tag 6 is, so the spelling
            /// matters for schema export and for code that looks the property up by name.
            /// </summary>
            private bool _sucess = default(bool);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"sucess", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool sucess
            {
                get { return _sucess; }
                set { _sucess = value; }
            }
            /// <summary>
            /// A plain int at tag 7 whose zero value is omitted; negative values take ten bytes.
            /// </summary>
            private int _res = default(int);
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int res
            {
                get { return _res; }
                set { _res = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
