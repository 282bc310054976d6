/*
 * Declares ChatType, a protobuf-net enum whose ten names share the four values 1 to 4. Names with
 * equal values compare equal, and only one of them can label a switch case.
 */
namespace core.ProtoEnum
{
  /// <summary>
  /// No member is 0, so default(ChatType) matches no name and prints as "0".
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ChatType")]
  public enum ChatType
    {
            [global::ProtoBuf.ProtoEnum(Name=@"SYSTEM", Value=1)]
      SYSTEM = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"System", Value=1)]
      System = 1,
            [global::ProtoBuf.ProtoEnum(Name=@"WORLD", Value=2)]
      WORLD = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"Public", Value=2)]
      Public = 2,
            [global::ProtoBuf.ProtoEnum(Name=@"GUILD", Value=3)]
      GUILD = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"Guild", Value=3)]
      Guild = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"CHAT_TYPE_GUILD", Value=3)]
      CHAT_TYPE_GUILD = 3,
            [global::ProtoBuf.ProtoEnum(Name=@"PRIVATE", Value=4)]
      PRIVATE = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"PrivateToPlayer", Value=4)]
      PrivateToPlayer = 4,
            [global::ProtoBuf.ProtoEnum(Name=@"ChatFriends", Value=4)]
      ChatFriends = 4
    }
}
