/*
 * Renders one guild-final match row: the attacking and defending guilds, a status caption and a
 * button to view the battlefield. SetGroupValue stores the match, so it must run before the button
 * is clicked. The click sends a battlefield query and waits for the manager's callback before
 * opening the battlefield window. The nested MatchGuild draws one guild and its win or lose mark.
 */
using UnityEngine;

public class GuildMatchGroup : UIGroup
{
    public UIButton viewBattlefield;
    public UILabelEx battleContent;

    /// <summary>
    /// Kept so the button handlers can reuse the match shown by the last SetGroupValue call.
    /// </summary>
    private MatchTeamInfo matchTeamInfo;

    public MatchGuild attackGuild = new MatchGuild();
    public MatchGuild defendGuild = new MatchGuild();

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        viewBattlefield = parent.GetChildControl<UIButton>("Btn_ViewBattlefield");
        // Add does not replace listeners, so a second InitGroup call would make each click run
        // ViewBattlefield twice.
        EventDelegate.Add(viewBattlefield.onClick, ViewBattlefield);
        battleContent = parent.GetChildControl<UILabelEx>("Btn_ViewBattlefield/Lbl_Open");
        attackGuild.InitGroup(parent.GetChildControl<Transform>("Guild1").gameObject);
        defendGuild.InitGroup(parent.GetChildControl<Transform>("Guild2").gameObject);
    }

    public void SetGroupValue(MatchTeamInfo _matchInfo, BaseWindow _baseWindow)
    {
        this.matchTeamInfo = _matchInfo;
        viewBattlefield.isEnabled = PluginSingleton<GuildFinalMgr>.Instance.IsMatchValid(_matchInfo.matchType);
        // State 0 shows the not-begun caption, 1 the underway caption, and any other value the
        // ended caption.
        int matchstate = PluginSingleton<GuildFinalMgr>.Instance.GetMatchState(_matchInfo.matchType);
        if (matchstate == 0)
        {
            battleContent.text = "$GuildFinal_NotBegin";
        }
        else if (matchstate == 1)
        {
            battleContent.text = "$GuildFinal_Underway";
        }
        else
        {
            battleContent.text = "$GuildFinal_End";
        }

        // The effect plays only while the match is underway and involves the player's own guild.
        // TYPE_IN_FIRST through TYPE_IN_FOURTEENTH use UI_guildwar_02, and every other type uses
        // UI_guildwar_01.
        if (matchstate == 1 && _matchInfo.SelfGuildMatch())
        {
            if (_matchInfo.matchType == GuildMatchType.TYPE_IN_FIRST ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_SECOND ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_THIRD ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_FOURTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_FIFTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_SIXTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_SEVENTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_EIGHTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_NINTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_TENTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_ELEVENTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_TWELFTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_THIRTEENTH ||
                _matchInfo.matchType == GuildMatchType.TYPE_IN_FOURTEENTH)
            {
                UIWidgetEffect.BeginEffect(_baseWindow, "UI_guildwar_02", viewBattlefield.gameObject, true);
            }
            else
            {
                UIWidgetEffect.BeginEffect(_baseWindow, "UI_guildwar_01", viewBattlefield.gameObject, true);
            }
        }
        else
        {
            // Stopping here clears an effect left from an earlier value when this row is refreshed
            // with a different match or state.
            UIWidgetEffect.StopEffect(viewBattlefield.gameObject);
        }
        
        // Both sides receive the winner sid so each can decide its own win or lose mark.
        attackGuild.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(_matchInfo.attackGuild), _matchInfo.winner);
        defendGuild.SetGroupValue(PluginSingleton<GuildFinalMgr>.Instance.matchInfo.GetMatchGuild(_matchInfo.defendGuild), _matchInfo.winner);
    }
    public void ViewBattlefield()
    {
        PluginSingleton<GuildFinalMgr>.Instance.Send_QueryBattlefieldInfo(matchTeamInfo.matchType);
        // The listener is added as one-shot, so the window opens once per query answer. Each extra
        // click before the answer adds another one-shot listener.
        EventDelegate.Add(PluginSingleton<GuildFinalMgr>.Instance.GetBattlefieldCall, IntoBattlefield, true);
    }
    public void IntoBattlefield()
    {
        BaseWindowWrapper<GuildWarFinalWindow>.instance.OpenBattlefeildWindow(matchTeamInfo);
    }

    /// <summary>
    /// One guild slot inside a match row. The sid of the guild last shown is kept in the sid field.
    /// </summary>
    public class MatchGuild : UIGroup
    {
        public long sid;

        public UISprite guildIcon;
        public UILabelEx guildName;
        public UILabelEx serverName;

        public UISprite winMark;
        public UISprite loseMark;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);
            guildIcon = parent.GetChildControl<UISprite>("Spt_Icon");
            guildName = parent.GetChildControl<UILabelEx>("Lbl_Name");
            serverName = parent.GetChildControl<UILabelEx>("Lbl_Server");
            winMark = parent.GetChildControl<UISprite>("Spt_Win");
            loseMark = parent.GetChildControl<UISprite>("Spt_Lose");
        }

        public void SetGroupValue(GuildWarRankInfo _guildInfo, long _winGuildId)
        {
            // A null info hides the slot and leaves sid at 0.
            sid = _guildInfo != null ? _guildInfo.sid : 0;
            parent.SetActive(_guildInfo != null);
            if (_guildInfo == null)
                return;

            RefIcon.SetGuildIcon(guildIcon, _guildInfo.icon);
            guildName.text = _guildInfo.name;
            serverName.text = Singleton<LoginMgr>.Instance.GetServerName(_guildInfo.serverId);

            // Example with winner 5: the guild with sid 5 shows the win mark and the guild with
            // sid 7 shows the lose mark. With winner 0 (undecided) or -1, the lose mark stays
            // hidden.
            winMark.gameObject.SetActive(_guildInfo.sid == _winGuildId);
            loseMark.gameObject.SetActive(_winGuildId > 0 && _guildInfo.sid != _winGuildId);
        }
    }
}
