/*
 * Caches NGUI atlases by name, loading missing ones through LocalAssetMgr and searching the cached
 * set when only a sprite name is known.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasMgr : PluginSingleton<AtlasMgr>
{
    public Dictionary<string, UIAtlas> atlasTable = new Dictionary<string, UIAtlas>();

    public AtlasMgr()
    {

    }

    public UIAtlas GetAtlas(string _name, string _icon)
    {
        UIAtlas atlas = null;
        if (!atlasTable.TryGetValue(_name, out atlas))
        {
            // On a failed load the fallback atlas from Resources is cached under the requested
            // name, so the error is logged once and later calls reuse the fallback.
            atlas = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<UIAtlas>(_name + ".prefab");
            if (atlas == null)
            {
                atlas = Resources.Load<UIAtlas>("game/ui/atlases");
                Debug.LogError("图集：" + _name + "不存在。IconId：" + _icon);
            }

            atlasTable.Add(_name, atlas);
        }

        return atlas;
    }

    /// <summary>
    /// 通过sprite名在所有图集中搜搜对应的图集
    /// </summary>
    /// <param name="_spriteName"></param>
    /// <returns></returns>
    public UIAtlas GetAtlasFromSpriteName(string _spriteName)
    {
        UIAtlas atlas = null;

        // Only atlases already in the table are searched; the first one holding the sprite wins,
        // and dictionary order decides between atlases that share a sprite name.
        foreach (UIAtlas _atlas in atlasTable.Values)
        {
            if (_atlas == null)
            {

            }
            else
            {
                if (_atlas.GetSprite(_spriteName) != null)
                {
                    atlas = _atlas;
                    break;
                }
            }
        }
        return atlas;
    }

    public void AddAtlas(UIAtlas _atlas)
    {
        if (_atlas == null)
            return;

        if (!atlasTable.ContainsKey(_atlas.name))
        {
            atlasTable.Add(_atlas.name, _atlas);
        }
    }
}
