/*
 * Ranking boards as protobuf enum numbers. Most numbers carry two names, a short one and a
 * RankSystemType_ one, which are equal both in C# and on the wire. Either can appear in
 * comparisons, but a switch can use only one of them per number. Numbers run from 0 to 21 and then
 * from 25 to 28, with 22 to 24 unnamed.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"RankSystemType")]
  public enum RankSystemType
    {
            /// <summary>
            /// None is 0, so it is the default value of this enum.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
      None = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GuildPower", Value=1)]
      GuildPower = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Guild_Power", Value=1)]
      RankSystemType_Guild_Power = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"GuildDonate", Value=2)]
      GuildDonate = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Guild_Donate", Value=2)]
      RankSystemType_Guild_Donate = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"AtlasCount", Value=3)]
      AtlasCount = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_PlayerAtlas", Value=3)]
      RankSystemType_PlayerAtlas = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"WorldDamage", Value=4)]
      WorldDamage = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_WorldBossDps", Value=4)]
      RankSystemType_WorldBossDps = 4,
            /// <summary>
            /// Search and RankSystemType_SearchLevel are both 5 and cannot be told apart at
            /// runtime.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Search", Value=5)]
      Search = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_SearchLevel", Value=5)]
      RankSystemType_SearchLevel = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"ArenaPk", Value=6)]
      ArenaPk = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Arena_Now", Value=6)]
      RankSystemType_Arena_Now = 6,
            /// <summary>
            /// PlayerDefeatedCount has no RankSystemType_ name beside it.
            /// RankSystemType_Arena_Before, further down, aliases it.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"PlayerDefeatedCount", Value=7)]
      PlayerDefeatedCount = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaScore", Value=8)]
      GloryArenaScore = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Honor_Now", Value=8)]
      RankSystemType_Honor_Now = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"GloryArenaMaxWinCount", Value=9)]
      GloryArenaMaxWinCount = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"LadderArenaScore", Value=10)]
      LadderArenaScore = 10,
            /// <summary>
            /// Now and Before pairs sit on adjacent numbers: Arena is 6 and 7, Honor is 8 and 9,
            /// and Ladder is 10 and 11.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Ladder_Now", Value=10)]
      RankSystemType_Ladder_Now = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"LadderArenaMaxWinCount", Value=11)]
      LadderArenaMaxWinCount = 11,
            [global::ProtoBuf.ProtoEnum(Name=@"Endless", Value=12)]
      Endless = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Endless", Value=12)]
      RankSystemType_Endless = 12,
            [global::ProtoBuf.ProtoEnum(Name=@"GuildBossRank", Value=13)]
      GuildBossRank = 13,
            /// <summary>
            /// GuildBossRank and GuildBossDamage share 13 and 14 with the two GuildWar names.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_GuildWar_Rank", Value=13)]
      RankSystemType_GuildWar_Rank = 13,
            [global::ProtoBuf.ProtoEnum(Name=@"GuildBossDamage", Value=14)]
      GuildBossDamage = 14,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_GuildWar_Single", Value=14)]
      RankSystemType_GuildWar_Single = 14,
            [global::ProtoBuf.ProtoEnum(Name=@"TeamPowerTotalRank", Value=15)]
      TeamPowerTotalRank = 15,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_FightPower", Value=15)]
      RankSystemType_FightPower = 15,
            [global::ProtoBuf.ProtoEnum(Name=@"TeamLevelTotalRank", Value=16)]
      TeamLevelTotalRank = 16,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_TeamLevel", Value=16)]
      RankSystemType_TeamLevel = 16,
            [global::ProtoBuf.ProtoEnum(Name=@"GuildRank", Value=17)]
      GuildRank = 17,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Guild_Rank", Value=17)]
      RankSystemType_Guild_Rank = 17,
            /// <summary>
            /// The four Statue boards, 18 to 21, each have a single name.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"StatueArtifactRank", Value=18)]
      StatueArtifactRank = 18,
            [global::ProtoBuf.ProtoEnum(Name=@"StatuePassiveRank", Value=19)]
      StatuePassiveRank = 19,
            [global::ProtoBuf.ProtoEnum(Name=@"StatueMountRank", Value=20)]
      StatueMountRank = 20,
            [global::ProtoBuf.ProtoEnum(Name=@"StatueTalentRank", Value=21)]
      StatueTalentRank = 21,
            /// <summary>
            /// These three Before names are defined by reference to the short names, so they take
            /// 7, 9 and 11. Their ProtoEnum attributes repeat those numbers as literals, and the
            /// literals do not follow if the referenced values change.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Arena_Before", Value=7)]
      RankSystemType_Arena_Before = PlayerDefeatedCount,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Honor_Before", Value=9)]
      RankSystemType_Honor_Before = GloryArenaMaxWinCount,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Ladder_Before", Value=11)]
      RankSystemType_Ladder_Before = LadderArenaMaxWinCount,
            /// <summary>
            /// The Last_Three boards start at 25 and have no short-name aliases.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Arena_Last_Three", Value=25)]
      RankSystemType_Arena_Last_Three = 25,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Honor_Last_Three", Value=26)]
      RankSystemType_Honor_Last_Three = 26,
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Guild_Last_Three", Value=27)]
      RankSystemType_Guild_Last_Three = 27,
            /// <summary>
            /// 28 is the highest number in use.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"RankSystemType_Ladder_Last_Three", Value=28)]
      RankSystemType_Ladder_Last_Three = 28,
    }
}
