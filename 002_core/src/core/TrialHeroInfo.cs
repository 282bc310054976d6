/*
 * Carries a protobuf-net message of one weekly and three daily hero entries, each a reference id
 * followed by its damage multiple, all int32 varints under fields 1 to 8. Ids and multiples
 * alternate on the wire: weekly id 1, weekly multiple 2, then daily id and multiple pairs at 3–4,
 * 5–6 and 7–8. WorldBossInfo.data holds the same eight names under fields 10 to 17 in a different
 * order, so values must be moved between the two by name, not by field number.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class TrialHeroInfo
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            private int _weeklyHeroRefId = default(int);
            /// <summary>
            /// With TwosComplement, field 1 is written as a plain varint after key byte 08; for
            /// example, id 300 becomes 08 AC 02. A negative value would take ten bytes because its
            /// sign is extended to 64 bits.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"weeklyHeroRefId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int weeklyHeroRefId
            {
                get { return _weeklyHeroRefId; }
                set { _weeklyHeroRefId = value; }
            }
            private int _weeklyHeroDmgMultiple = default(int);
            /// <summary>
            /// Each multiple sits on the field number right after its id. Renumbering any of fields
            /// 1 to 8 breaks reading of messages written with the old numbers.
            /// </summary>
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"weeklyHeroDmgMultiple", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int weeklyHeroDmgMultiple
            {
                get { return _weeklyHeroDmgMultiple; }
                set { _weeklyHeroDmgMultiple = value; }
            }
            private int _dailyHeroRefId_1 = default(int);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"dailyHeroRefId_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroRefId_1
            {
                get { return _dailyHeroRefId_1; }
                set { _dailyHeroRefId_1 = value; }
            }
            private int _dailyHeroDmgMultiple_1 = default(int);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"dailyHeroDmgMultiple_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroDmgMultiple_1
            {
                get { return _dailyHeroDmgMultiple_1; }
                set { _dailyHeroDmgMultiple_1 = value; }
            }
            private int _dailyHeroRefId_2 = default(int);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"dailyHeroRefId_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroRefId_2
            {
                get { return _dailyHeroRefId_2; }
                set { _dailyHeroRefId_2 = value; }
            }
            private int _dailyHeroDmgMultiple_2 = default(int);
            [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"dailyHeroDmgMultiple_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroDmgMultiple_2
            {
                get { return _dailyHeroDmgMultiple_2; }
                set { _dailyHeroDmgMultiple_2 = value; }
            }
            private int _dailyHeroRefId_3 = default(int);
            /// <summary>
            /// The third daily pair, fields 7 and 8, is the last one. With all eight members left
            /// at 0 and DefaultValue(0) on each, the whole message encodes to zero bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"dailyHeroRefId_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroRefId_3
            {
                get { return _dailyHeroRefId_3; }
                set { _dailyHeroRefId_3 = value; }
            }
            private int _dailyHeroDmgMultiple_3 = default(int);
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"dailyHeroDmgMultiple_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(int))]
            public int dailyHeroDmgMultiple_3
            {
                get { return _dailyHeroDmgMultiple_3; }
                set { _dailyHeroDmgMultiple_3 = value; }
            }
            /// <summary>
            /// Created by GetExtensionObject below when createIfMissing is true. It stays null
            /// until an unknown field is read or an extension is written.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
