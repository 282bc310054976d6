/*
 * Defines core.JinBiaoSaiActivity.data, which carries five 64-bit time fields and a repeated list
 * of core.JinBiaoSai.rewardInfo. This message therefore depends on the types in JinBiaoSai. Every
 * time is an optional varint that is omitted when 0, so a 0 on the reading side may simply mean
 * the field was never sent.
 */
#pragma warning disable CS1591, CS0612, CS3021
using ProtoBuf;
using System;
namespace core
{
    public class JinBiaoSaiActivity
    {
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"data")]
        public class data : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The type does not enforce any order among serverTime, showTime, beginTime, endTime
            /// and refreshTime. Any comparison between them relies on the sender's values.
            /// </summary>
            private long _serverTime = default(long);
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"serverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long serverTime
            {
                get { return _serverTime; }
                set { _serverTime = value; }
            }
            private long _showTime = default(long);
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"showTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long showTime
            {
                get { return _showTime; }
                set { _showTime = value; }
            }
            private long _beginTime = default(long);
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"beginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long beginTime
            {
                get { return _beginTime; }
                set { _beginTime = value; }
            }
            private long _endTime = default(long);
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long endTime
            {
                get { return _endTime; }
                set { _endTime = value; }
            }
            private long _refreshTime = default(long);
            [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"refreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(default(long))]
            public long refreshTime
            {
                get { return _refreshTime; }
                set { _refreshTime = value; }
            }
            /// <summary>
            /// Reuses JinBiaoSai.rewardInfo instead of a local type, so changing that class's
            /// fields or numbers also changes this message's wire form. Like the other repeated
            /// fields, the list is readonly, filled by appending on read, and empty rather than
            /// null when absent.
            /// </summary>
            private readonly global::System.Collections.Generic.List<core.JinBiaoSai.rewardInfo> _rewards = new global::System.Collections.Generic.List<core.JinBiaoSai.rewardInfo>();
            [global::ProtoBuf.ProtoMember(6, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<core.JinBiaoSai.rewardInfo> rewards
            {
                get { return _rewards; }
            }
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021
