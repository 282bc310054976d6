/*
 * Binds one row of a defending point's team list to the UI. The row holds a player panel, four
 * battle card slots, three reserve slots, and buttons to kick, reorder or swap the team. InitGroup
 * looks up child controls by path once, and SetGroupValue then fills them from a PointTeamInfo,
 * creating card groups lazily under the slot transforms before applying the current view mode.
 * viewMode and sortingSelect are static, so every row shares them, and any mode change clears a
 * pending sort pick for all rows. Reordering takes two clicks on two different rows: the first
 * click marks a row as sortingSelect, and the second swaps the two rows' cids and sends the new
 * order.
 */
using System.Collections.Generic;
using core;
using UnityEngine;
using c2g;

/// <summary>
/// 联军争霸战防守队伍群控
/// </summary>
public class DefendTeamGroup : UIGroup
{
    public UIPlayerGroup playerGroup = new UIPlayerGroup();
    public UILabelEx index;
    public UIButton fireTeam;
    public UIButton sorting;
    public TweenRotation rotateSort;
    public GameObject select;
    public UILabelEx signup;
    public UIEventTrigger signupEvent;
    public UIButton changeTeam;

    /// <summary>
    /// These lists are pre-filled with nulls so InitGroup and SetGroupValue can assign by index;
    /// battleTeam and reserveTeam match the four and three slots that SetGroupValue walks.
    /// </summary>
    public List<Transform> battlePos = new List<Transform>(new Transform[4]);
    public List<UIGuildWarCardGroup> battleTeam = new List<UIGuildWarCardGroup>(new UIGuildWarCardGroup[4]);
    public List<Transform> reservePos = new List<Transform>(new Transform[4]);
    public List<UIGuildWarCardGroup> reserveTeam = new List<UIGuildWarCardGroup>(new UIGuildWarCardGroup[3]);

    public PointTeamInfo pointTeamInfo;

    /// <summary>
    /// 排序选择对象
    /// </summary>
    public static DefendTeamGroup sortingSelect = null;

    /// <summary>
    /// Shared by all rows; SetGroupValue reapplies it, so a row filled later still shows the mode
    /// chosen earlier.
    /// </summary>
    public static ViewMode viewMode;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        index = _parent.GetChildControl<UILabelEx>("Lbl_Num");
        fireTeam = _parent.GetChildControl<UIButton>("Btn_Del");
        sorting = _parent.GetChildControl<UIButton>("Btn_Order");
        rotateSort = _parent.GetChildControl<TweenRotation>("Btn_Order");
        select = _parent.GetChildControl<Transform>("Spt_Selected").gameObject;
        playerGroup.InitGroup(_parent.GetChildControl<Transform>("Info/Prefab_PlayerGroup").gameObject);
        signup = _parent.GetChildControl<UILabelEx>("Info/Lbl_Tip");
        // A UIEventTrigger is added to the player panel if it lacks one, so RefreshTips can wire
        // the signup click to the panel.
        signupEvent = NGUITools.AddMissingComponent<UIEventTrigger>(_parent.GetChildControl<Transform>("Info/Prefab_PlayerGroup").gameObject);
        changeTeam = _parent.GetChildControl<UIButton>("Btn_Exange");

        // Slot names are 1-based, so index 0 looks up "Container_Team/Spt_TeamMember1".
        for (int i = 0; i != battleTeam.Count; ++i)
        {
            string battlePosName = string.Format("Container_Team/Spt_TeamMember{0}", i + 1);
            battlePos[i] = _parent.GetChildControl<Transform>(battlePosName);
        }
        for (int i = 0; i != reserveTeam.Count; ++i)
        {
            string reservePosName = string.Format("Container_Friend/Spt_ReserveMember{0}", i + 1);
            reservePos[i] = _parent.GetChildControl<Transform>(reservePosName);
        }
    }

    /// <summary>
    /// 设置据点防守信息
    /// </summary>
    /// <param name="_pointTeamInfo">据点防守队伍信息</param>
    public void SetGroupValue(PointTeamInfo _pointTeamInfo)
    {
        // A sid of 0 marks a point slot with no member in it, and the rest of this method and
        // ChangeViewMode branch on it.
        sid = _pointTeamInfo != null ? _pointTeamInfo.cid : 0;

        pointTeamInfo = _pointTeamInfo;

        // Null input hides and clears the row, and nothing below runs.
        parent.SetActive(_pointTeamInfo != null);

        if (_pointTeamInfo == null)
        {
            ClearGroup();
            return;
        }

        // position is 0-based but is shown 1-based, so position 2 reads "3".
        index.text = (_pointTeamInfo.position + 1).ToString();

        if (sid != 0)
        {
            GuildMemberInfo playerInfo = PluginSingleton<GuildMgr>.Instance.memberList[sid];
            playerGroup.SetGroupValue(playerInfo);
        }
        else
        {
            // An empty slot shows a placeholder icon with border 1, and the lines below hide name,
            // level and score and show the signup label instead.
            RefIcon.SetSprite(playerGroup.icon, "Unknowplayer");
            playerGroup.SetBorder(1);
        }
        // The player button's click handlers are cleared, so the panel reacts only through
        // signupEvent.
        playerGroup.groupButton.onClick.Clear();
        playerGroup.score.text = _pointTeamInfo.power.ToString();
        signup.gameObject.SetActive(sid == 0);
        playerGroup.score.gameObject.SetActive(sid != 0);
        playerGroup.playerName.gameObject.SetActive(sid != 0);
        playerGroup.level.gameObject.SetActive(sid != 0);

        // A card group is created the first time its slot holds a card and is reused after that; a
        // slot that later becomes empty keeps its group, which is passed null.
        for (int i = 0; i != 4; ++i)
        {
            CardInfo cardInfo = _pointTeamInfo.defenderBattle[i];
            if (cardInfo != null)
            {
                if (battleTeam[i] == null)
                {
                    battleTeam[i] = new UIGuildWarCardGroup();
                    battleTeam[i].InitGroup(NGUITools.AddChild(battlePos[i].gameObject, Singleton<CommonControlMgr>.Instance.GuildWarCard));
                }
                battleTeam[i].SetCardGroupValue(cardInfo);
            }
            else if (battleTeam[i] != null)
            {
                battleTeam[i].SetCardGroupValue(null);
            }
        }

        for (int i = 0; i != 3; ++i)
        {
            CardInfo cardInfo = _pointTeamInfo.defenderReserve[i];
            if (cardInfo != null)
            {
                if (reserveTeam[i] == null)
                {
                    reserveTeam[i] = new UIGuildWarCardGroup();
                    reserveTeam[i].InitGroup(NGUITools.AddChild(reservePos[i].gameObject, Singleton<CommonControlMgr>.Instance.GuildWarCard));
                }
                reserveTeam[i].SetCardGroupValue(cardInfo);
            }
            else if (reserveTeam[i] != null)
            {
                reserveTeam[i].SetCardGroupValue(null);
            }
        }

        // Runs after sid is set, because the button visibility in ChangeViewMode depends on it.
        ChangeViewMode(viewMode);

        //驱除队员
        EventDelegate.Add(fireTeam.onClick, FirePointTeam);
        EventDelegate.Add(sorting.onClick, SortPointTeam);
        EventDelegate.Add(changeTeam.onClick, ChangePointTeam);

        // Zero-padding to eight digits makes names compare in the same order as the numbers, e.g.
        // position 5 becomes "00000005".
        parent.name = _pointTeamInfo.position.ToString("D8");
    }

    /// <summary>
    /// 刷新防守提示
    /// </summary>
    /// <param name="_hasSignup">是否报名</param>
    public void RefreshTips(bool _hasSignup)
    {
        // During Preparing_1 the label always shows the empty-slot text; in other states it picks
        // between the already-signed-up text and the signup prompt.
        signup.text = PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Preparing_1 ?
            GameMessage.GetLang("PointTeam_Emty") : _hasSignup ? GameMessage.GetLang("PointTeam_HasSignup") : GameMessage.GetLang("PointTeam_Signup");

        // The signup click is wired only for an empty slot in Deploying_2 when the player has not
        // signed up; in every other case it is removed, so a later refresh drops an earlier
        // handler.
        if (_hasSignup == false && sid == 0 && PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Deploying_2)
        {
            EventDelegate.Add(signupEvent.onClick, SignupPoint);
        }
        else
        {
            EventDelegate.Remove(signupEvent.onClick, SignupPoint);
        }
    }

    /// <summary>
    /// 切换显示模式
    /// </summary>
    /// <param name="_viewMode"></param>
    public void ChangeViewMode(ViewMode _viewMode)
    {
        viewMode = _viewMode;

        // Any pending sort pick is dropped on each mode change, and the rotation tween returns to
        // its start.
        sortingSelect = null;

        rotateSort.enabled = false;
        rotateSort.ResetToBeginning();
        select.SetActive(false);
        sorting.gameObject.SetActive(true);

        // The swap button appears only in view mode, only on the row whose sid is the local
        // player's id, and only in Deploying_2.
        changeTeam.gameObject.SetActive(_viewMode == ViewMode.view && sid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id && PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Deploying_2);
        // && binds tighter than ||, so the index shows in view mode, or in fire mode for empty
        // slots only; occupied rows in fire mode show the kick button instead.
        index.gameObject.SetActive(_viewMode == ViewMode.view || _viewMode == ViewMode.fire && sid == 0);
        fireTeam.gameObject.SetActive(_viewMode == ViewMode.fire && sid != 0);
        sorting.gameObject.SetActive(_viewMode == ViewMode.sort);
    }

    /// <summary>
    /// 驱除队员
    /// </summary>
    private void FirePointTeam()
    {
        // Kicking asks for confirmation with the member's name first; the request is sent only
        // from the confirm callback.
        GuildMemberInfo playerInfo = PluginSingleton<GuildMgr>.Instance.memberList[pointTeamInfo.cid];
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PointTeam_Fire", playerInfo.name), () =>
        {
            PluginSingleton<GuildWarMgr>.Instance.Send_KickOutPointTeam(pointTeamInfo.id, pointTeamInfo.cid);
        }, UnityEngineExtends.DoNothing, false);
    }

    /// <summary>
    /// 设置队伍防守顺序
    /// </summary>
    private void SortPointTeam()
    {
        // On a second click on another row, both rows' positions are found in posList and the cids
        // at those indexes are swapped. For example, posList [0,1,2] with the picked row at
        // position 0 and this row at 2 gives sel 0 and exc 2, so cids 0 and 2 trade places.
        // sortingSelect is not cleared on this path.
        if (sortingSelect != null)
        {
            if (sortingSelect != this)
            {
                List<int> posList = PluginSingleton<GuildWarMgr>.Instance.GetGuildPointInfo(pointTeamInfo.id).GetPosList();
                List<long> cidList = PluginSingleton<GuildWarMgr>.Instance.GetGuildPointInfo(pointTeamInfo.id).GetCidList();

                int sel = posList.IndexOf(sortingSelect.pointTeamInfo.position);
                int exc = posList.IndexOf(pointTeamInfo.position);

                long temp = cidList[exc];
                cidList[exc] = cidList[sel];
                cidList[sel] = temp;

                PluginSingleton<GuildWarMgr>.Instance.Send_SortPointTeam(pointTeamInfo.id, cidList);
            }
            else
            {
                // Clicking the already picked row again only drops the pick.
                sortingSelect = null;
            }
        }
        else
        {
            // The first click stores this row as the pick, shows its highlight, starts the defend
            // window's sort rotation and hides this row's sort button.
            sortingSelect = this;

            select.SetActive(true);
            BaseWindowWrapper<GuildWarDefendWindow>.instance.RotateSort();
            sorting.gameObject.SetActive(false);
        }
    }

    private void ChangePointTeam()
    {
        // One choice sends the kick-out for this team, and the other runs SignupPoint to open the
        // team window.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("PointTeam_ChangeTips")
            , GameMessage.GetLang("PointTeam_Exit"), GameMessage.GetLang("PointTeam_Change")
            , () =>
            {
                PluginSingleton<GuildWarMgr>.Instance.Send_KickOutPointTeam(pointTeamInfo.id, pointTeamInfo.cid);
            }, SignupPoint, true);
    }

    private void SignupPoint()
    {
        // Acts only in view mode; the team data is stored on GuildWarMgr before the team window
        // opens with it.
        if (viewMode == ViewMode.view)
        {
            PluginSingleton<GuildWarMgr>.Instance.viewTeamData = pointTeamInfo.teamData;
            BaseWindowWrapper<CardTeamWindow>.instance.OpenTeamWindow(pointTeamInfo.teamData, pointTeamInfo.PredicateOther);
        }
    }
}
