/// <summary>
/// Four light modes, OFF through FOUR_POINT, valued zero to three.
/// </summary>
public enum EchoLightType
{
    OFF = 0,
    MAIN_DIRECTIONAL = 1,
    MAIN_POINT = 2,
    FOUR_POINT = 3,
}
