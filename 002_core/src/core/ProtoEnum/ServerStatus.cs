namespace core.ProtoEnum
{
  /// <summary>
  /// State of a game server in the server list (R_ServerList); the names are those of the client's
  /// ServerStatus, which ServerInfo.SetData maps them to.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ServerStatus")]
  public enum ServerStatus
    {
            [global::ProtoBuf.ProtoEnum(Name=@"None", Value=0)]
      None = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"ShutDown", Value=1)]
      ShutDown = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"Normal", Value=2)]
      Normal = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"New", Value=3)]
      New = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Maintain", Value=4)]
      Maintain = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"Opened", Value=5)]
      Opened = 5,
            [global::ProtoBuf.ProtoEnum(Name=@"Repair", Value=6)]
      Repair = 6,
            [global::ProtoBuf.ProtoEnum(Name=@"ServerStatusLoadNew", Value=7)]
      ServerStatusLoadNew = 7,
            [global::ProtoBuf.ProtoEnum(Name=@"ServerStatusLoadNormal", Value=8)]
      ServerStatusLoadNormal = 8,
            [global::ProtoBuf.ProtoEnum(Name=@"ServerStatus_Close", Value=9)]
      ServerStatus_Close = 9,
            [global::ProtoBuf.ProtoEnum(Name=@"ServerStatus_Maintaining", Value=10)]
      ServerStatus_Maintaining = 10
    }
}
