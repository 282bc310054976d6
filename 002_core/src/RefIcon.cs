/*
 * Puts icons onto UISprite objects. Each setter ends in SetSprite(string): an id with a row takes
 * its atlas and sprite from that row, while any other id asks AtlasMgr for an atlas holding a
 * sprite of that name and uses the id as the sprite name. The guild-leader and skill helpers first
 * turn a card or skill id into an icon id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the icon table, keyed by ID: the atlas and the sprite that show the icon. The Set*
/// helpers put an icon on a sprite; an id with no row is taken as the sprite name itself.
/// </summary>
public class RefIcon : RefBase
{
    public string ID;
    public string AtlasName;
    public string SpriteName;

    public static Dictionary<string, RefIcon> icon = new Dictionary<string, RefIcon>();

    public override string GetFirstKeyName()
    {
        return "ID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        ID = GetString("ID");
        AtlasName = GetString("AtlasName");
        SpriteName = GetString("SpriteName");
    }

    public static void SetSprite(UISprite _sprite, int _iconId)
    {
        // The number becomes its decimal text, so icon 12 looks up the row keyed "12".
        SetSprite(_sprite, _iconId.ToString());
    }

    public static void SetSprite(UISprite _sprite, string _iconId)
    {
        // A null sprite is ignored; a null or empty id clears the sprite name but keeps the
        // current atlas.
        if (_sprite == null)
            return;
        if (string.IsNullOrEmpty(_iconId))
        {
            _sprite.spriteName = string.Empty;
            return;
        }
        RefIcon refIcon = null;
        if (icon.TryGetValue(_iconId, out refIcon))
        {
            _sprite.atlas = PluginSingleton<AtlasMgr>.Instance.GetAtlas(refIcon.AtlasName, _iconId);
            _sprite.spriteName = refIcon.SpriteName;
        }
        else
        {
            UIAtlas atlas = PluginSingleton<AtlasMgr>.Instance.GetAtlasFromSpriteName(_iconId);
            // With no atlas found, the sprite keeps its old atlas yet still gets the id as its
            // name.
            if (atlas != null)
                _sprite.atlas = atlas;
            _sprite.spriteName = _iconId;
        }
    }

    //公会图标
    public static void SetGuildIcon(UISprite _sprite, int _icon)
    {
        SetSprite(_sprite, _icon);
    }

    //公会图标(会长卡牌头像)
    public static void SetGuildExIcon(UISprite _sprite, int _cardId)
    {
        RefCard card = null;
        // An unknown card clears the sprite instead of leaving the previous icon showing.
        if (RefCard.card.TryGetValue(_cardId, out card))
            SetSprite(_sprite, card.GetIconId());
        else
            SetSprite(_sprite, string.Empty);
    }

    public static void SetSkillSprite(UISprite _sprite, int _skillId)
    {
        RefSkillInfo skill = null;
        if (RefSkillInfo.skillInfo.TryGetValue(_skillId, out skill))
            SetSprite(_sprite, skill.IconId);
        else
            SetSprite(_sprite, string.Empty);
    }
}
