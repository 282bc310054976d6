/*
 * World server outcomes. Four names equal 0 and compare equal; GAWN_OTHER_CHANGED at 1 is the only
 * nonzero value named.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"WorldServerResult")]
  public enum WorldServerResult
    {
            /// <summary>
            /// A switch can use only one of the 0 names as a case label.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"SUCCESS", Value=0)]
      SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"WSS_OK", Value=0)]
      WSS_OK = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"WSR_SUCCESS", Value=0)]
      WSR_SUCCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"WSRE_SUCESS", Value=0)]
      WSRE_SUCESS = 0,
            [global::ProtoBuf.ProtoEnum(Name=@"GAWN_OTHER_CHANGED", Value=1)]
      GAWN_OTHER_CHANGED = 1,
    }
}
