/*
 * Outcome of a settings change. All four names equal 0, so every named value means success and any
 * other number has no name.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"SettingResult")]
  public enum SettingResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Succeed", Value=0)]
      Succeed = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"SET_SUCCESSED", Value=0)]
      SET_SUCCESSED = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"RESULT_OK", Value=0)]
      RESULT_OK = 0,
    }
}
