/*
 * Guild dungeon restart outcome. The one named value, success, is 0.
 */
namespace core.ProtoEnum
{
  [global::ProtoBuf.ProtoContract(Name=@"RestartGuildDungeon")]
  public enum RestartGuildDungeon
    {
            [global::ProtoBuf.ProtoEnum(Name=@"RGD_SUCCESS", Value=0)]
      RGD_SUCCESS = 0,
    }
}
