/*
 * Declares GeneralErrorResult, a protobuf-net enum in which forty-two names all carry the value 0
 * and seven further names carry 1 through 7, one name each. Because every 0 name is the same
 * value, any of them tests equal to any other, and a check against one also matches a value that
 * was set through another. A switch may use only one of the 0 names as a case label, and ToString
 * on 0 may return any of the forty-two.
 */
namespace core.ProtoEnum
{
  /// <summary>
  /// The ProtoContract Name sets the enum's name in the protobuf schema. The SuppressMessage
  /// attribute only silences the code-analysis rule about enum storage types and does not change
  /// the int underlying type.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"GeneralErrorResult")]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32", Justification="Backwards compatibility")]
  public enum GeneralErrorResult
    {
            /// <summary>
            /// default(GeneralErrorResult) is 0, so an enum variable or field left at its default
            /// reads as this success value rather than as any error.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GENERAL_SUCCESS", Value=0)]
      GENERAL_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"OK", Value=0)]
      OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=0)]
      Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCEED", Value=0)]
      SUCCEED = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Succeed_1", Value=0)]
      Succeed_1 = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"kAlterationSucc", Value=0)]
      kAlterationSucc = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SUC", Value=0)]
      SUC = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralErrorResult_OK", Value=0)]
      GeneralErrorResult_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"EEGR_SUCCESS", Value=0)]
      EEGR_SUCCESS = 0,
            /// <summary>
            /// C# names are case-sensitive, so success here and SUCCESS above are distinct
            /// identifiers that still share the value 0. Enum.Parse without ignoreCase requires the
            /// exact spelling.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"success", Value=0)]
      success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Succeed", Value=0)]
      Succeed = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralErrorResult_Succuss", Value=0)]
      GeneralErrorResult_Succuss = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Ok", Value=0)]
      Ok = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GMR_SUCCESS", Value=0)]
      GMR_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GER_Result_True", Value=0)]
      GER_Result_True = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"succeed", Value=0)]
      succeed = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SUCC", Value=0)]
      SUCC = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"R_SUCCESSED", Value=0)]
      R_SUCCESSED = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralErrorResult_Success", Value=0)]
      GeneralErrorResult_Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralErrorResult_Succeed", Value=0)]
      GeneralErrorResult_Succeed = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GR_OK", Value=0)]
      GR_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GER_success", Value=0)]
      GER_success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GENERIC_SUCCESS", Value=0)]
      GENERIC_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GENERAL_ERROR_SUCCESS", Value=0)]
      GENERAL_ERROR_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ErrorNone", Value=0)]
      ErrorNone = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ENUM_GE_SUCCESS", Value=0)]
      ENUM_GE_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"r_succ", Value=0)]
      r_succ = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"eGeneralErrorResult_OK", Value=0)]
      eGeneralErrorResult_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"_eGenErrorResSucceed", Value=0)]
      _eGenErrorResSucceed = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCEE", Value=0)]
      SUCCEE = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Result_OK", Value=0)]
      Result_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RefineSuccess", Value=0)]
      RefineSuccess = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RESULT_OK", Value=0)]
      RESULT_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GenerealEr_OK", Value=0)]
      GenerealEr_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralSuccess", Value=0)]
      GeneralSuccess = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralErrorResultSuccess", Value=0)]
      GeneralErrorResultSuccess = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GSR_Ok", Value=0)]
      GSR_Ok = 0,
            /// <summary>
            /// GE_Result is also 0, the same value as every name above it, so it does not mark a
            /// separate result.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"GE_Result", Value=0)]
      GE_Result = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GER_SUCCESS", Value=0)]
      GER_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GENERAL_SUCCEED", Value=0)]
      GENERAL_SUCCEED = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GENERALERRRES_SUCCESS", Value=0)]
      GENERALERRRES_SUCCESS = 0,
            /// <summary>
            /// Each non-zero member has a single name, so unlike 0 these values convert to and from
            /// strings without ambiguity. Values above 7 have no name, and Enum.IsDefined reports
            /// false for them.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"kNotActive", Value=1)]
      kNotActive = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"kLowLevel", Value=2)]
      kLowLevel = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"kNoHp", Value=3)]
      kNoHp = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"kNoPower", Value=4)]
      kNoPower = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"kNoChallengeTimes", Value=5)]
      kNoChallengeTimes = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"kNoResetCount", Value=6)]
      kNoResetCount = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"VipLevelTooLow", Value=7)]
      VipLevelTooLow = 7
    }
}
