namespace core.ProtoEnum
{
  /// <summary>
  /// Result of a user registration (R_UserRegistration).
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"RegUserResult")]
  public enum RegUserResult
    {
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=0)]
      Success = 0
    }
}
