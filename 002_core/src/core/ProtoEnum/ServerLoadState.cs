namespace core.ProtoEnum
{
  /// <summary>
  /// Load of a game server in the server list (R_ServerList); the names are those of the client's
  /// ServerLoadState, which ServerInfo.SetData maps them to.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ServerLoadState")]
  public enum ServerLoadState
    {
            [global::ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
      None = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"Green", Value=1)]
      Green = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"Yellow", Value=2)]
      Yellow = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"Red", Value=3)]
      Red = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Busy", Value=4)]
      Busy = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"Fire", Value=5)]
      Fire = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"Smooth", Value=7)]
      Smooth = 7
    }
}
