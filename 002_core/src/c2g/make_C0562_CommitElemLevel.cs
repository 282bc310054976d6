/*
 * Defines a protobuf-net message with an integer, a flag and a list of core.FightCheck.data
 * entries, and a factory that fills a fresh instance from its arguments and wraps it with the code
 * pair 0x05, 0x62.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
using CrystalNetClient;
namespace c2g
{
    public class C_CommitElemLevel
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _elementLevelID = default(int);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"elementLevelID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int elementLevelID
            {
                get { return _elementLevelID; }
                set { _elementLevelID = value; }
            }
            private bool _res = default(bool);
            /// <summary>
            /// DataFormat.Default for a bool writes a varint of 0 or 1; a false value equals the
            /// declared default and is left out.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"res", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue(default(bool))]
            public bool res
            {
                get { return _res; }
                set { _res = value; }
            }
            private readonly global::System.Collections.Generic.List<core.FightCheck.data> _checks = new global::System.Collections.Generic.List<core.FightCheck.data>();
            /// <summary>
            /// Each entry is written as a nested message under tag 3, so core.FightCheck.data must
            /// itself be a protobuf-net contract for the body to serialize.
            /// </summary>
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
    public class make_C0562_CommitElemLevel
    {
        public static NetworkPacket Make(int _elementLevelID, bool _res, global::System.Collections.Generic.List<core.FightCheck.data> _checks)
        {
            C_CommitElemLevel.data body = new C_CommitElemLevel.data();
            body.elementLevelID = _elementLevelID;
            body.res = _res;
            // AddRange copies references, not the objects: changing a FightCheck.data entry after
            // Make returns also changes what this body holds. A null list throws
            // ArgumentNullException.
            body.checks.AddRange(_checks);
            return NetworkPacket.Create(0x05, 0x62, body);
        }
    }
}
