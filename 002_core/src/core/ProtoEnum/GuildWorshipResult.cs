/*
 * Declares GuildWorshipResult, a protobuf-net enum with nine members at the distinct values 0
 * through 8, one name each, so string conversions are unambiguous.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"GuildWorshipResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum GuildWorshipResult
    {
            /// <summary>
            /// GWR_Succ is 0, the default, so a newly created or never-assigned result holds it.
            /// Every other member is non-zero, and any number above 8 has no name.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_Succ", Value=0)]
      GWR_Succ = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_TimesEmpty", Value=1)]
      GWR_TimesEmpty = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_WorshipOverflow", Value=2)]
      GWR_WorshipOverflow = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_VipLvLock", Value=3)]
      GWR_VipLvLock = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_NoGold", Value=4)]
      GWR_NoGold = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_NoMember", Value=5)]
      GWR_NoMember = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_NoMoney", Value=6)]
      GWR_NoMoney = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_NoWorshipTimes", Value=7)]
      GWR_NoWorshipTimes = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"GWR_PlayerAlreadyWorship", Value=8)]
      GWR_PlayerAlreadyWorship = 8
    }
}
