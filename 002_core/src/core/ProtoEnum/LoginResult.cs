/*
 * Login outcomes as protobuf enum numbers from 0 to 11. No two names share a value, so each number
 * maps back to exactly one name.
 */
namespace core.ProtoEnum
{
  /// <summary>
  /// Result of a login: the center server answers R_Login with the first group, the game server S_EnterGame with the LR_ group.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"LoginResult")]
  public enum LoginResult
    {
            /// <summary>
            /// Success is 0 and is therefore the enum's default value.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Success", Value=0)]
      Success = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"NoSuchUser", Value=1)]
      NoSuchUser = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"NoSuchUsername", Value=2)]
      NoSuchUsername = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"PasswordMismatching", Value=3)]
      PasswordMismatching = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"NoPassword", Value=4)]
      NoPassword = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"RequireRegister", Value=5)]
      RequireRegister = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"Existed", Value=6)]
      Existed = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"UserAlreadyOnline", Value=7)]
      UserAlreadyOnline = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"LoginDenyed", Value=8)]
      LoginDenyed = 8,
            /// <summary>
            /// The game-server group starts at 9, after the center-server codes. Its success is
            /// LR_Success rather than 0, so comparing that reply against Success does not match it.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"LR_Success", Value=9)]
      LR_Success = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"LR_Queued", Value=10)]
      LR_Queued = 10,
            [global::ProtoBuf.ProtoEnum(Name=@"LR_ReAuth", Value=11)]
      LR_ReAuth = 11
    }
}
