namespace core.Time
{
  /// <summary>
  /// State of an activity reward as the server sends it in a status field (an int on the wire):
  /// ACT_UFD_GET means the reward can be taken now, ACT_UFD_FETCH that it was already taken.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Eparam")]
  public enum Eparam
    {
            [global::ProtoBuf.ProtoEnum(Name=@"ACT_UFD_GET", Value=1)]
      ACT_UFD_GET = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"ACT_UFD_FETCH", Value=2)]
      ACT_UFD_FETCH = 2,
    }
}
