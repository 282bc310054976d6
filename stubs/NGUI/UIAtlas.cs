// Stand-in for the NGUI toolkit: UIAtlas, a named set of sprites, and UISpriteData, one sprite of it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    // The sprite of that name, or null when the atlas has none.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        for (int i = 0; i < mSprites.Count; ++i)
        {
            UISpriteData s = mSprites[i];
            if (s != null && s.name == name) return s;
        }
        return null;
    }
}

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
}
