/// <summary>
/// Unity layer numbers the game puts its objects on, and the ray-cast masks built from them.
/// </summary>
public static class Layer
{
    public const int Default = 0;
    public const int NGUILayer = 5;
    public const int Ground = 8;
    public const int TeamMember = 9;
    public const int MobLayer = 10;
    public const int TeamLayer = 11;
    public const int Gold = 12;
    public const int PreviewLayer = 13;

    public const int GroundMask = 1 << Ground;
    // What a tap on the battlefield can hit: the ground, team members and mobs.
    public const int InteractiveLayerMask = (1 << Ground) | (1 << TeamMember) | (1 << MobLayer);
}
