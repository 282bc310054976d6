namespace core.ProtoEnum
{
  /// <summary>
  /// Why the center server closed the account session (R_Kickout).
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"KickOutType")]
  public enum KickOutType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"DuplicatedLogin", Value=1)]
      DuplicatedLogin = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"ReCalled", Value=2)]
      ReCalled = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"ServerException", Value=3)]
      ServerException = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Timeout", Value=4)]
      Timeout = 4
    }
}
