/// <summary>
/// Notice image entry: a url, its loaded texture, and a loginPrizeId.
/// </summary>
public class ActImgNotice
{
    public string url;
    public UnityEngine.Texture tex;
    public int loginPrizeId;
}
