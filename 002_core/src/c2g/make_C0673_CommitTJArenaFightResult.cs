/*
 * Packs a fight id, an enum result and a list of check records into one protobuf body and builds a
 * packet with the pair 0x06, 0x73. Make sets the two scalars, copies the list's elements into the
 * body's own list, and passes the body to NetworkPacket.Create.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitTJArenaFightResult
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private long _fightID = default(long);
            /// <summary>
            /// A varint long at tag 1; a value of 0 is left out of the message.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"fightID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long fightID
            {
                get { return _fightID; }
                set { _fightID = value; }
            }
            private core.ProtoEnum.TJArenaFightResult _result = default(core.ProtoEnum.TJArenaFightResult);
            /// <summary>
            /// The enum is written by its numeric value as a varint. Its default, numeric 0, equals
            /// DefaultValue and is not written.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(core.ProtoEnum.TJArenaFightResult))]
            public core.ProtoEnum.TJArenaFightResult result
            {
                get { return _result; }
                set { _result = value; }
            }
            /// <summary>
            /// The field is readonly, so the list object itself never changes. Callers fill it, and
            /// when reading, protobuf-net appends elements into it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            [global::ProtoBuf.ProtoMember(3, Name=@"checks", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.FightCheck.data> checks
            {
                get { return _checks; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
    public class make_C0673_CommitTJArenaFightResult
    {
        public static NetworkPacket Make(long _fightID, core.ProtoEnum.TJArenaFightResult _result, global::System.Collections.Generic.List<core.FightCheck.data> _checks)
        {
            C_CommitTJArenaFightResult.data body = new C_CommitTJArenaFightResult.data();
            body.fightID = _fightID;
            body.result = _result;
            // AddRange copies element references, not the records themselves. Edits to a record
            // object show through both lists, but items added to the caller's list afterwards do
            // not appear here.
            body.checks.AddRange(_checks);
            return NetworkPacket.Create(0x06, 0x73, body);
        }
    }
}
