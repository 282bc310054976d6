/*
 * Defines protobuf-contract enums for card rebirth, card awakening, app store rating, account
 * binding and note-agreement results. Each member's ProtoEnum attribute fixes the name and number
 * used in serialization, so both must stay matched to the member. CardRebirthType uses distinct
 * powers of two so that several kinds can be OR-ed into one value. The other enums are plain
 * result codes.
 */
namespace core.ProtoEnum
{
  /// <summary>
  /// Each kind takes one bit. For example, GotRune (1) OR GotEvolveStone (4) gives 5. The type has
  /// no Flags attribute, so ToString on a combined value such as 5 prints the number rather than
  /// the names.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CardRebirthType")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum CardRebirthType
    {
      
            /// <summary>
            /// Zero sets no bit, so a test such as (value &amp; member) != 0 works for every member
            /// except this one.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_None", Value=0)]
      CardRebirthType_None = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotRune", Value=1)]
      CardRebirthType_GotRune = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotExpDust", Value=2)]
      CardRebirthType_GotExpDust = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotEvolveStone", Value=4)]
      CardRebirthType_GotEvolveStone = 4,
            /// <summary>
            /// 8 is the fourth bit; adding GotSkillCostGold (16) gives 24.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotCardCost", Value=8)]
      CardRebirthType_GotCardCost = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotSkillCostGold", Value=16)]
      CardRebirthType_GotSkillCostGold = 16,
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotSoulStone", Value=32)]
      CardRebirthType_GotSoulStone = 32,
            /// <summary>
            /// 64 is the highest bit, so all seven kinds together give 1+2+4+8+16+32+64 = 127.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CardRebirthType_GotBean", Value=64)]
      CardRebirthType_GotBean = 64
    }
  
  /// <summary>
  /// Codes start at 1, so this enum's default value 0 matches no member.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"CardAwakenResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum CardAwakenResult
    {
      
            /// <summary>
            /// Success is 1, and each failure has its own code from 2 to 8.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_SUCCESS", Value=1)]
      CARD_AWAKEN_SUCCESS = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_FAILED", Value=2)]
      CARD_AWAKEN_FAILED = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_NOT_LOGIN", Value=3)]
      CARD_AWAKEN_NOT_LOGIN = 3,
            /// <summary>
            /// Codes 4 to 8 each name one unmet requirement: star level, gold, spar, evolution
            /// stone and quality.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_NOT_ENOUGH_STARLEVEL", Value=4)]
      CARD_AWAKEN_NOT_ENOUGH_STARLEVEL = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_NOT_ENOUGH_GOLD", Value=5)]
      CARD_AWAKEN_NOT_ENOUGH_GOLD = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_NOT_ENOUGH_SPAR", Value=6)]
      CARD_AWAKEN_NOT_ENOUGH_SPAR = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_NOT_ENOUGH_EVOLUTIONSTONE", Value=7)]
      CARD_AWAKEN_NOT_ENOUGH_EVOLUTIONSTONE = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"CARD_AWAKEN_NOT_ENOUGH_QUALITY", Value=8)]
      CARD_AWAKEN_NOT_ENOUGH_QUALITY = 8
    }
  
  /// <summary>
  /// NoScore is 0, so it is also this enum's default value.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"AppStoreScoreType")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum AppStoreScoreType
    {
      
            [global::ProtoBuf.ProtoEnum(Name=@"AppStoreScore_NoScore", Value=0)]
      AppStoreScore_NoScore = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"AppStoreScore_Good", Value=1)]
      AppStoreScore_Good = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"AppStoreScore_Bad", Value=2)]
      AppStoreScore_Bad = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"AppStoreScore_NoThanks", Value=3)]
      AppStoreScore_NoThanks = 3
    }
  
  /// <summary>
  /// Success is 0 here, unlike the awakening result where it is 1, so compare against the named
  /// member rather than a fixed number.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"AccountBind")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum AccountBind
    {
      
            /// <summary>
            /// Only 0 is success; 1 through 7 each name a separate failure.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_Success", Value=0)]
      AccountBind_Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_Failed", Value=1)]
      AccountBind_Failed = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_AccountAlreadyBind", Value=2)]
      AccountBind_AccountAlreadyBind = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_SDKCheckFailed", Value=3)]
      AccountBind_SDKCheckFailed = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_SDKAlreadyBind", Value=4)]
      AccountBind_SDKAlreadyBind = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_CreateBindInfoFailed", Value=5)]
      AccountBind_CreateBindInfoFailed = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_SaveBindInfoFailed", Value=6)]
      AccountBind_SaveBindInfoFailed = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"AccountBind_BindInfoNotFound", Value=7)]
      AccountBind_BindInfoNotFound = 7
    }
  
  /// <summary>
  /// OK is 0, and the failures run from 1 to 5, with SystemError last.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"AgreeStatueNoteResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum AgreeStatueNoteResult
    {
      
            [global::ProtoBuf.ProtoEnum(Name=@"greeStatueNoteResult_OK", Value=0)]
      greeStatueNoteResult_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"greeStatueNoteResult_InvalidType", Value=1)]
      greeStatueNoteResult_InvalidType = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"greeStatueNoteResult_InvalidSlot", Value=2)]
      greeStatueNoteResult_InvalidSlot = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"greeStatueNoteResult_InvalidNoteID", Value=3)]
      greeStatueNoteResult_InvalidNoteID = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"greeStatueNoteResult_AlreadyAgreed", Value=4)]
      greeStatueNoteResult_AlreadyAgreed = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"greeStatueNoteResult_SystemError", Value=5)]
      greeStatueNoteResult_SystemError = 5
    }
  
  /// <summary>
  /// Same layout as the statue result: OK at 0, then failures 1 to 4, with SystemError last.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"AgreeLevelNoteResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum AgreeLevelNoteResult
    {
      
            [global::ProtoBuf.ProtoEnum(Name=@"AgreeLevelNoteResult_OK", Value=0)]
      AgreeLevelNoteResult_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"AgreeLevelNoteResult_InvalidLevel", Value=1)]
      AgreeLevelNoteResult_InvalidLevel = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"AgreeLevelNoteResult_InvalidNoteID", Value=2)]
      AgreeLevelNoteResult_InvalidNoteID = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"AgreeLevelNoteResult_WorldNotAvaiable", Value=3)]
      AgreeLevelNoteResult_WorldNotAvaiable = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"AgreeLevelNoteResult_SystemError", Value=4)]
      AgreeLevelNoteResult_SystemError = 4
    }

}
