/*
 * Defines a protobuf-net message of eleven fields, tags 1 to 11, mixing integers, lists of long
 * and int values and a list of core.FightCheck.data entries, and a factory that fills one fresh
 * instance from eleven arguments. Scalar fields are assigned directly, while the five lists are
 * read-only and receive copies through AddRange. The finished body is wrapped with the code pair
 * 0x05, 0x84. The order of Make's parameters follows the tag numbers, so callers pass values in
 * wire order.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitLevelTowerFight
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _res = default(int);
            /// <summary>
            /// res is an int here, unlike the bool res of C_CommitElemLevel; 0 is the default and
            /// is left off the wire.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int res
            {
                get { return _res; }
                set { _res = value; }
            }
            private int _levelID = default(int);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"levelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int levelID
            {
                get { return _levelID; }
                set { _levelID = value; }
            }
            private int _combatTime = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"combatTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int combatTime
            {
                get { return _combatTime; }
                set { _combatTime = value; }
            }
            private readonly global::System.Collections.Generic.List<long> _sidList = new global::System.Collections.Generic.List<long>();
            /// <summary>
            /// Each long in sidList is written as its own tag 4 entry, since IsPacked is not set;
            /// three ids mean three tag-plus-varint pairs.
            /// </summary>
            [global::ProtoBuf.ProtoMember(4, Name=@"sidList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<long> sidList
            {
                get { return _sidList; }
            }
            private readonly global::System.Collections.Generic.List<int> _hpList = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// hpList, ragList and placeholder use the same unpacked repeated encoding under tags
            /// 5, 6 and 7. Nothing here ties their lengths to sidList, so any pairing by index is
            /// up to the caller.
            /// </summary>
            [global::ProtoBuf.ProtoMember(5, Name=@"hpList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> hpList
            {
                get { return _hpList; }
            }
            private readonly global::System.Collections.Generic.List<int> _ragList = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(6, Name=@"ragList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> ragList
            {
                get { return _ragList; }
            }
            private readonly global::System.Collections.Generic.List<int> _placeholder = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(7, Name=@"placeholder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> placeholder
            {
                get { return _placeholder; }
            }
            private int _star = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            /// <summary>
            /// Nested messages under tag 9; each entry must be a protobuf-net contract, and an
            /// empty list writes nothing.
            /// </summary>
            [global::ProtoBuf.ProtoMember(9, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private int _bossId = default(int);
            /// <summary>
            /// bossId and bossHp, tags 10 and 11, are written after the checks in tag order, but
            /// protobuf readers accept fields in any order.
            /// </summary>
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"bossId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossId
            {
                get { return _bossId; }
                set { _bossId = value; }
            }
            private int _bossHp = default(int);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"bossHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int bossHp
            {
                get { return _bossHp; }
                set { _bossHp = value; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0584_CommitLevelTowerFight
    {
        /// <summary>
        /// Lists are copied, not kept: body holds its own List instances, so the caller may reuse
        /// its lists after Make returns, while FightCheck.data objects are shared by reference. Any
        /// null list argument throws ArgumentNullException from AddRange, and no packet is made.
        /// </summary>
        public static NetworkPacket Make(int _res, int _levelID, int _combatTime, global::System.Collections.Generic.List<long> _sidList, global::System.Collections.Generic.List<int> _hpList, global::System.Collections.Generic.List<int> _ragList, global::System.Collections.Generic.List<int> _placeholder, int _star, global::System.Collections.Generic.List<core.FightCheck.data> _checks, int _bossId, int _bossHp)
        {
            C_CommitLevelTowerFight.data body = new C_CommitLevelTowerFight.data();
            body.res = _res;
            body.levelID = _levelID;
            body.combatTime = _combatTime;
            // Example: passing sidList {11, 12} and hpList {900, 0} writes tag 4 twice and tag 5
            // twice; the zero in hpList is still written, because defaults are only omitted for
            // single fields, not list entries.
            body.sidList.AddRange(_sidList);
            body.hpList.AddRange(_hpList);
            body.ragList.AddRange(_ragList);
            body.placeholder.AddRange(_placeholder);
            body.star = _star;
            body.checks.AddRange(_checks);
            body.bossId = _bossId;
            body.bossHp = _bossHp;
            // 0x84 is taken from the digits 0584 of the class name.
            return NetworkPacket.Create(0x05, 0x84, body);
        }
    }
}
