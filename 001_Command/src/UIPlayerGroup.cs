/*
 * Binds child widgets of player and guild ranking rows and fills them from records. UIPlayerGroup
 * fills name, level, guild, server, border and icon from one of three player record types.
 * BasePlayerRankGroup adds a rank label and sprite around an embedded UIPlayerGroup, and
 * PlayerRankGroup adds score and power labels on top of that. GuildRankGroup shows a guild row on
 * its own. InitGroup must run before SetGroupValue because it locates the widgets. Ranks 3 and
 * below show an icon from ArenaMgr.ArenaRankIcon with empty text, while higher ranks show rank
 * text over "ArenaRankBg".
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家显示组件
/// </summary>
public class UIPlayerGroup : UIGroup
{
    /// <summary>
    /// Several widgets are null-checked before use, so prefabs may omit them.
    /// </summary>
    public UISprite icon;       //icon图标
    public UILabelEx level;     //等级
    public UILabelEx playerName;//玩家名字
    public UILabelEx guildName; //工会名字
    public UISprite signSelf;   //是自己的标记
    public UILabelEx serverName;
    public UILabelEx score;     //积分
    public UISprite sptBorder;  // 边框
    public UISprite sptMark;    // 边框上标记

    /// <summary>
    /// Last ArenaInfo shown; ViewOpponentData reads it when the row is clicked.
    /// </summary>
    public ArenaInfo playerInfo;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        // Makes sure a click trigger exists on the row root.
        groupButton = _parent.AddMissingComponent<UIEventTrigger>();
        icon = _parent.GetChildControl<UISprite>("Spt_Icon");
        level = _parent.GetChildControl<UILabelEx>("Lbl_Lv");
        playerName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        guildName = _parent.GetChildControl<UILabelEx>("Lbl_GuildName");
        score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
        signSelf = _parent.GetChildControl<UISprite>("Spt_SignMe");
        sptBorder = _parent.GetChildControl<UISprite>("Spt_Border");
        sptMark = _parent.GetChildControl<UISprite>("Spt_Mark");
        serverName = _parent.GetChildControl<UILabelEx>("Lbl_Server");
    }
    /// <summary>
    /// 设置需显示玩家数据
    /// </summary>
    /// <param name="_player"></param>
    public virtual void SetGroupValue(ArenaInfo _player)
    {
        sid = _player != null ? _player.cid : 0;
        // Stored before the null check, so a null input also clears it and ViewOpponentData then
        // returns early.
        playerInfo = _player;
        parent.SetActive(_player != null);
        if (_player == null)
        {
            ClearGroup();
            return;
        }

        // EventDelegate.Set replaces earlier handlers, so a reused row does not collect one click
        // handler per refresh.
        EventDelegate.Set(groupButton.onClick, ViewOpponentData);
        if (playerName != null)
            playerName.text = _player.name;
        if (level != null)
            level.text = _player.teamLevel.ToString();
        if (guildName != null)
            guildName.text = string.IsNullOrEmpty(_player.guildName) ? string.Empty : GameMessage.GetLang("$TeamTips_GuildT") + _player.guildName;
        if (signSelf != null)
            signSelf.gameObject.SetActive(_player.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id && (_player.serverId == 0 || _player.serverId == Singleton<LoginMgr>.Instance.selectServer));
        SetBorder(_player.borderId);
        if (serverName != null)
            serverName.text = Singleton<LoginMgr>.Instance.GetIdAndServerName(_player.serverId);

        RefIcon.SetSprite(icon, _player.icon);
    }
    /// <summary>
    /// 设置需显示玩家数据
    /// </summary>
    /// <param name="_player"></param>
    public virtual void SetGroupValue(PlayerInfo _player)
    {
        sid = _player != null ? _player.id : 0;
        parent.SetActive(_player != null);
        if (_player == null)
        {
            ClearGroup();
            return;
        }

        if (playerName != null)
            playerName.text = _player.name;
        if (level != null)
            level.text = _player.teamLevel.ToString();
        SetBorder(_player.borderId);
        RefIcon.SetSprite(icon, _player.iconId);
    }
    /// <summary>
    /// 设置需显示玩家数据
    /// </summary>
    /// <param name="_player"></param>
    public virtual void SetGroupValue(core.Puzzle.PuzzleRank _player)
    {
        parent.SetActive(_player != null);
        if (_player == null)
        {
            ClearGroup();
            return;
        }

        if (playerName != null)
            playerName.text = _player.playerName;

        if (guildName != null)
            guildName.text = string.IsNullOrEmpty(_player.guildName) ? string.Empty : GameMessage.GetLang("$TeamTips_GuildT") + _player.guildName;
        if (signSelf != null)
            signSelf.gameObject.SetActive(_player.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);
        SetBorder(_player.iconBorder);
        RefIcon.SetSprite(icon, _player.icon);
    }
    /// <summary>
    /// 设置积分
    /// </summary>
    /// <param name="_content"></param>
    public void SetScore(string _content)
    {
        if (score != null)
            score.text = _content;
    }
    /// <summary>
    /// 设置背框
    /// </summary>
    /// <param name="_borderId"></param>
    public void SetBorder(int _borderId)
    {
        // An unknown border id falls back to border 1. If that is missing too, both sprites keep
        // whatever they showed before.
        RefBorder border = RefBorder.GetBorder(_borderId);
        if (border != null)
        {
            RefIcon.SetSprite(sptBorder, border.IconID);
            RefIcon.SetSprite(sptMark, border.MarkID);
        }
        else
        {
            border = RefBorder.GetBorder(1);
            if (border != null)
            {
                RefIcon.SetSprite(sptBorder, border.IconID);
                RefIcon.SetSprite(sptMark, border.MarkID);
            }
        }
    }
    /// <summary>
    /// 查看对手信息
    /// </summary>
    public void ViewOpponentData()
    {
        if (playerInfo == null)
            return;

        // Opens the chat info window with the ArenaInfo that was stored by the last SetGroupValue
        // call.
        BaseWindowWrapper<ChatInfoWindow>.instance.Open(playerInfo);
    }
}
/// <summary>
/// 排行榜基础信息(不可滚轮使用)
/// </summary>
public class BasePlayerRankGroup : UIGroup
{
    protected UILabelEx ranking;               // 排名
    protected UISprite sptRanking;            // 排名前3显示单独图片
    /// <summary>
    /// Created with the row and initialised in InitGroup on the "Prefab_PlayerGroup" child.
    /// </summary>
    protected UIPlayerGroup playerGroup = new UIPlayerGroup();  //玩家信息

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Prefab_PlayerGroup").gameObject);
    }
    /// <summary>
    /// 设置需显示数据
    /// </summary>
    public virtual void SetGroupValue(ArenaOpponentInfo _arenaInfo)
    {
        sid = _arenaInfo != null ? _arenaInfo.cid : 0;
        parent.SetActive(_arenaInfo != null);
        // Returns without ClearGroup, unlike the other SetGroupValue methods in this file.
        if (_arenaInfo == null)
            return;

        // Rank 2 gives empty text and sprite ArenaRankIcon[2]; rank 7 gives GetRankString(7) text
        // and sprite "ArenaRankBg". Any rank of 3 or less, including 0, is used directly as an
        // index into ArenaRankIcon.
        ranking.text = _arenaInfo.ranking <= 3 ? string.Empty : GeneralDefine.GetRankString(_arenaInfo.ranking);
        RefIcon.SetSprite(sptRanking, _arenaInfo.ranking <= 3 ? ArenaMgr.ArenaRankIcon[_arenaInfo.ranking] : "ArenaRankBg");
        playerGroup.SetGroupValue(_arenaInfo);
    }
    /// <summary>
    /// 额外功能(因PrefabGroup不同所有需外部强制转换)
    /// </summary>
    /// <param name="_objs"></param>
    public virtual void ExtraFunction(params System.Object[] _objs)
    {

    }
}
/// <summary>
/// 玩家排行
/// </summary>
public class PlayerRankGroup : BasePlayerRankGroup
{
    protected UILabelEx score;             // 积分
    protected UILabelEx fightPower;        // 战力

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
        fightPower = _parent.GetChildControl<UILabelEx>("Lbl_FightPower");
    }
    /// <summary>
    /// 设置需显示数据
    /// </summary>
    public override void SetGroupValue(ArenaOpponentInfo _arenaInfo)
    {
        // The base sets visibility and sid; the guard below skips the extra labels for null.
        base.SetGroupValue(_arenaInfo);
        if (_arenaInfo == null) return;

        if (score != null)
            score.text = GameMessage.GetLang("TrailScore") + ":" + _arenaInfo.score;
        if (fightPower != null)
            fightPower.text = GameMessage.GetLang("$Win_CardTeam_Power") + ":" + _arenaInfo.fightPower;
    }
    /// <summary>
    /// 额外功能(外部强制转换类型)
    /// </summary>
    /// <param name="_objs"></param>
    public override void ExtraFunction(params System.Object[] _objs)
    {
        // Expects a string as the first argument; the cast throws for any other type. It
        // overwrites the score label set by SetGroupValue.
        score.text = (string)_objs[0];
    }
}
public class GuildRankGroup : UIGroup
{
    /// <summary>
    /// SetGroupValue writes the guild's sid here, or 0 for null.
    /// </summary>
    public long sid;
    private UILabelEx ranking;              // 排名
    private UISprite sptRanking;            // 排名前3显示单独图片
    private UISprite guildIcon;             // 公会头像
    private UILabelEx guildName;            // 公会名称
    private UILabelEx guildLevel;           // 公会等级
    private UILabelEx score;                // 积分
    private UILabelEx masterName;           // 公会会长
    // 当前数据
    private Guild guild;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        ranking = _parent.GetChildControl<UILabelEx>("Lbl_Ranking");
        sptRanking = _parent.GetChildControl<UISprite>("Lbl_Ranking/Spt_Ranking");
        guildIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        guildName = _parent.GetChildControl<UILabelEx>("Lbl_GuildName");
        guildLevel = _parent.GetChildControl<UILabelEx>("Lbl_GuildLevel");
        score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
        masterName = _parent.GetChildControl<UILabelEx>("Lbl_MasterName");
    }
    public void SetGroupValue(Guild _guildInfo)
    {
        sid = _guildInfo != null ? _guildInfo.sid : 0;
        parent.SetActive(_guildInfo != null);
        if (_guildInfo == null)
        {
            ClearGroup();
            return;
        }

        guild = _guildInfo;
        // Uses the same rank-to-sprite rule as BasePlayerRankGroup: ranks 3 and below index
        // ArenaRankIcon.
        ranking.text = guild.rank <= 3 ? string.Empty : GeneralDefine.GetRankString(guild.rank);
        RefIcon.SetSprite(sptRanking, guild.rank <= 3 ? ArenaMgr.ArenaRankIcon[guild.rank] : "ArenaRankBg");
        RefIcon.SetGuildIcon(guildIcon, guild.icon);
        guildName.text = guild.name;
        guildLevel.text = "Lv." + guild.guildLevel.Level;
        // The master label is hidden when the name is empty, but its text is still assigned.
        masterName.gameObject.SetActive(!string.IsNullOrEmpty(_guildInfo.masterName));
        masterName.text = _guildInfo.masterName;
    }
    /// <summary>
    /// 设置积分
    /// </summary>
    /// <param name="_content"></param>
    public void SetScore(string _content)
    {
        // There is no null check here, unlike UIPlayerGroup.SetScore, so InitGroup must have found
        // "Lbl_Score".
        score.text = _content;
    }
}
