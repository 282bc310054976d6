/*
 * Shows one guild-war stronghold's signup state and lets the player's guild sign up for it.
 * OpenSignupWindow loads the stronghold from GuildWarMgr, then opens the window. OnPreOpen
 * registers handlers for group-10 server messages, and OnPreClose removes them, so the handlers
 * only run while the window is open. OnOpen draws everything through RefreshSignupView. A
 * successful signup reply, or an update to the shown stronghold, sends a fresh signup-info
 * request, and that reply redraws the view. List rows are SignupGuildGroup objects kept in a pool
 * and reused from one refresh to the next.
 */
using c2g;
using core;
using core.ProtoEnum;
using CrystalNetClient;
using System.Collections.Generic;
using UnityEngine;

public class GuildWarSignWindow : BaseWindowWrapper<GuildWarSignWindow>
{
    private UIButton btnClose;
    private UIButton fightRecord;
    private UILabelEx title;
    private UILabelEx signupCount;
    private UILabelEx guildName;
    private UILabelEx errorTips;
    private UISprite rewardIcon;
    private UILabelEx rewardCount;
    private UILabelEx surplusSign;
    private UILabelEx guildDonate;
    private UIButton signup;
    private UILabelEx singupCost;
    private UIPanel rankPanel;
    private UITable rankTable;
    private UIScrollView rankScroll;
    private GameObject rankPrefab;

    /// <summary>
    /// Set only by OpenSignupWindow. The refresh and the handlers read it without a null check, so
    /// it must be assigned before the window opens.
    /// </summary>
    private StrongHoldInfo strongHoldInfo;
    /// <summary>
    /// Pool of row groups. It grows when more guilds arrive than there are rows and never shrinks;
    /// rows past the current guild count are hidden instead.
    /// </summary>
    private List<SignupGuildGroup> signupGuildList = new List<SignupGuildGroup>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        this.btnClose = this.uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(this.btnClose.onClick, this.OnReturn);

        this.fightRecord = this.uiPrefab.GetChildControl<UIButton>("Btn_Record");
        EventDelegate.Add(this.fightRecord.onClick, () =>
        {
            // The reply arrives as message 56 and is handled by S0a38_QueryFightRecord, which
            // opens the log window.
            PluginSingleton<GuildWarMgr>.Instance.Send_QueryFightRecord(this.strongHoldInfo.id);
        });

        this.title = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        this.signupCount = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_SignNum");
        this.guildName = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_MasterGuild");
        this.errorTips = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_ErrorTips");
        this.rewardIcon = this.uiPrefab.GetChildControl<UISprite>("Lbl_Reward/Spt_Icon");
        this.rewardCount = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Reward");
        this.surplusSign = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_CanSignNum");
        this.guildDonate = this.uiPrefab.GetChildControl<UILabelEx>("Lbl_Donate");
        this.signup = this.uiPrefab.GetChildControl<UIButton>("Btn_Sign");
        EventDelegate.Add(this.signup.onClick, this.SignupPoint);
        this.singupCost = this.uiPrefab.GetChildControl<UILabelEx>("Btn_Sign/Lbl_Cost");

        this.signupGuildList.Clear();
        this.rankPanel = this.uiPrefab.GetChildControl<UIPanel>("UISv_SignGuild/Panel");
        this.rankTable = this.uiPrefab.GetChildControl<UITable>("UISv_SignGuild/Panel/UIGrid");
        this.rankScroll = this.uiPrefab.GetChildControl<UIScrollView>("UISv_SignGuild/Panel");
        // Template row used for cloning. It is hidden so it never shows as a list entry. Clones
        // made from it start inactive until SetGroupValue activates them.
        this.rankPrefab = this.uiPrefab.GetChildControl<Transform>("UISv_SignGuild/Prefab_Temp").gameObject;
        this.rankPrefab.SetActive(false);
        this.subUIPanels.Add(this.rankPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Messages 16 and 17 both go to RefreshWarState. The same six registrations are removed in
        // OnPreClose, so any change here must be mirrored there.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 16, new ProtolHandler.NetMessageHandler(RefreshWarState), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 17, new ProtolHandler.NetMessageHandler(RefreshWarState), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 35, new ProtolHandler.NetMessageHandler(S0a23_UpdateStrongHold), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 54, new ProtolHandler.NetMessageHandler(S0a36_PointSignupInfo), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 55, new ProtolHandler.NetMessageHandler(S0a37_SignupPoint), false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(10, 56, new ProtolHandler.NetMessageHandler(S0a38_QueryFightRecord), false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshSignupView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 16, new ProtolHandler.NetMessageHandler(RefreshWarState));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 17, new ProtolHandler.NetMessageHandler(RefreshWarState));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 35, new ProtolHandler.NetMessageHandler(S0a23_UpdateStrongHold));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 54, new ProtolHandler.NetMessageHandler(S0a36_PointSignupInfo));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 55, new ProtolHandler.NetMessageHandler(S0a37_SignupPoint));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(10, 56, new ProtolHandler.NetMessageHandler(S0a38_QueryFightRecord));
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshSignupView()
    {
        // Title is the stronghold name plus its score and a localized score word. For example, a
        // score of 300 gives "Name(300<word>)".
        this.title.text = this.strongHoldInfo.strongHold.GetName()
            + string.Format("({0})", this.strongHoldInfo.strongHoldQuality.Score + GameMessage.GetLang("$Win_Act_Divination_Score"));
        this.singupCost.text = this.strongHoldInfo.strongHoldQuality.SignupCostDonate.ToString();

        // Free places at this stronghold: its capacity minus the guilds already signed. For
        // example, a capacity of 8 with 5 guilds signed leaves 3. Zero or less blocks signup.
        int surplusCount = this.strongHoldInfo.strongHoldQuality.SignupCount - this.strongHoldInfo.signGuildList.Count;
        this.signupCount.text = GameMessage.GetLang("Point_SignupCount", string.Empty, this.strongHoldInfo.signGuildList.Count, this.strongHoldInfo.strongHoldQuality.SignupCount);
        this.guildName.text = GameMessage.GetLang("$GuildWarSign_Master", string.Format("{0}({1})", strongHoldInfo.ownerGuildName, Singleton<LoginMgr>.Instance.GetServerNumber(strongHoldInfo.serverId)));

        // Signups this guild has left across the whole war. For example, a limit of 3 with 3
        // already used gives 0, which also blocks signup.
        int surplusSignCount = PluginSingleton<GeneralDefine>.Instance.GuildSignupLimitCount - PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.signupCount;
        this.surplusSign.text = GameMessage.GetLang("GuildWar_SurplusSignup", surplusSignCount, PluginSingleton<GeneralDefine>.Instance.GuildSignupLimitCount);
        this.guildDonate.text = GameMessage.GetLang("$GuildWarSign_DonateNum", PluginSingleton<GuildMgr>.Instance.guildInfo.donate);

        // Only members whose job grants SignGuildWar see the button at all. Whether it is
        // clickable is decided at the end of this method.
        this.signup.gameObject.SetActive(PluginSingleton<GuildMgr>.Instance.memberInfo.jobInfo.SignGuildWar > 0);

        //工会列表
        int guildCount = PluginSingleton<GuildWarMgr>.Instance.signupGuildList.Count;
        // Rows are filled from GuildWarMgr's signupGuildList, not from
        // strongHoldInfo.signGuildList. A new row is cloned only when index i is past the end of
        // the pool.
        for (int i = 0; i < guildCount; i++)
        {
            if (this.signupGuildList.Count <= i)
            {
                SignupGuildGroup group = new SignupGuildGroup();
                group.InitGroup(NGUITools.AddChild(this.rankTable.gameObject, this.rankPrefab));
                this.signupGuildList.Add(group);
            }

            this.signupGuildList[i].SetGroupValue(PluginSingleton<GuildWarMgr>.Instance.signupGuildList[i]);
        }
        // Hides rows left over from an earlier, longer list. For example, with 6 pooled rows and 4
        // guilds, rows 4 and 5 are hidden.
        for (int i = guildCount; i < this.signupGuildList.Count; i++)
        {
            this.signupGuildList[i].parent.SetActive(false);
        }
        this.rankTable.Reposition();
        this.rankScroll.ResetPosition();

        //错误信息
        if (this.strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
        {
            this.errorTips.text = GameMessage.GetLang("JINBIAOSAI_JOINALREADY");
        }
        else
        {
            // The reasons are checked in a fixed order, and the first one that fails is shown:
            // already signed, stronghold full, guild limit used up, then not enough donation. The
            // isEnabled condition below tests the same four rules, so the two must be kept in
            // step.
            if (surplusCount <= 0)
            {
                this.errorTips.text = "$GuildWarSign_MaxNumTip";
            }
            else if (surplusSignCount <= 0)
            {
                this.errorTips.text = "$GuildWarSign_MaxGuildTip";
            }
            else if (PluginSingleton<GuildMgr>.Instance.guildInfo.donate < this.strongHoldInfo.strongHoldQuality.SignupCostDonate)
            {
                this.errorTips.text = "$GuildWarSign_DonateUnenoughTip";
            }
            else
                this.errorTips.text = string.Empty;
        }
        
        //基础奖励
        List<RewardStruct> rewardList = RefReward.GetRewardList(this.strongHoldInfo.strongHoldQuality.RewardID, null);
        // Only the first reward is shown, because the loop breaks after one pass. An empty list
        // leaves the icon and count from the previous refresh unchanged.
        for (int i = 0; i < rewardList.Count; i++)
        {
            RewardStruct reward = rewardList[i];
            this.rewardIcon.SetSprite(RefUniformItem.GetItemIconID(reward.ItemType, reward.ItemID));
            this.rewardCount.text = GameMessage.GetLang("$GuildWar_OwnReward", reward.count);
            break;
        }

        //是否可以报名
        this.signup.isEnabled = !this.strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId) 
            && surplusCount > 0 && surplusSignCount > 0
            && PluginSingleton<GuildMgr>.Instance.guildInfo.donate >= this.strongHoldInfo.strongHoldQuality.SignupCostDonate;
    }

    /// <summary>
    /// Repeats the already-signed check before sending. The other limits rely on the button being
    /// disabled. The reply arrives as message 55.
    /// </summary>
    void SignupPoint()
    {
        if (this.strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
            return;
        PluginSingleton<GuildWarMgr>.Instance.Send_SignupGuildPoint(this.strongHoldInfo.id);
    }

    void RefreshWarState(NetworkPacket _msg)
    {
        // Closes the window once the war reaches the Fight state, on either message 16 or 17.
        if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Fight)
        {
            OnReturn();
        }
    }

    void S0a23_UpdateStrongHold(NetworkPacket _msg)
    {
        S_GuildWar_UpdateStrongHoldInfo.data packet = _msg.GetPacketData<S_GuildWar_UpdateStrongHoldInfo.data>();
        // Reacts only to updates for the stronghold on display, comparing against strongHold.ID.
        // It then requests fresh signup info, and the reply to that request redraws the view.
        if (packet.holdInfo.id == this.strongHoldInfo.strongHold.ID)
        {
            PluginSingleton<GuildWarMgr>.Instance.Send_GuildPointSignupInfo(this.strongHoldInfo.strongHold.ID);
        }
    }

    void S0a36_PointSignupInfo(NetworkPacket _msg)
    {
        S_GuildWar_SignupInfo.data packet = _msg.GetPacketData<S_GuildWar_SignupInfo.data>();
        // The redraw reads from manager state and strongHoldInfo, not from this packet. On
        // failure, the name of the error code is shown.
        if (packet.ret == GeneralErrorResult.GMR_SUCCESS)
        {
            RefreshSignupView();
        }
        else
        {
            GameMessage.ShowMessage(packet.ret.ToString());
        }
    }

    void S0a37_SignupPoint(NetworkPacket _msg)
    {
        S_GuildWar_Signup.data packet = _msg.GetPacketData<S_GuildWar_Signup.data>();
        if (packet.ret == GeneralErrorResult.GMR_SUCCESS)
        {
            // On success the view is not redrawn here. Fresh signup info for packet.id is
            // requested instead, and S0a36_PointSignupInfo redraws when it arrives.
            PluginSingleton<GuildWarMgr>.Instance.Send_GuildPointSignupInfo(packet.id);
        }
        else
        {
            GameMessage.ShowMessage(packet.ret.ToString());
        }
    }

    void S0a38_QueryFightRecord(NetworkPacket _msg)
    {
        S_GuildWar_QueryFightRecord.data packet = _msg.GetPacketData<S_GuildWar_QueryFightRecord.data>();
        if (packet.ret == GeneralErrorResult.GMR_SUCCESS)
        {
            // Opens the fight-log window on success. On failure, the name of the error code is
            // shown.
            GuildWarPointLogWindow.Open();
        }
        else
        {
            GameMessage.ShowMessage(packet.ret.ToString());
        }
    }

    public void OpenSignupWindow(int _id)
    {
        // Loads the stronghold first, because opening the window leads to OnOpen and
        // RefreshSignupView, which read it.
        this.strongHoldInfo = PluginSingleton<GuildWarMgr>.Instance.GetStrongHoldInfo(_id);
        DoOpen();
    }
};

/// <summary>
/// One row of the signup list, bound to a clone of the template row whose child controls it looks
/// up once in InitGroup.
/// </summary>
public class SignupGuildGroup : UIGroup
{
    public long sid;
    public UISprite guildIcon;
    public UILabelEx guildName;
    public UILabelEx score;

    override public void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        this.guildIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        this.guildName = _parent.GetChildControl<UILabelEx>("Lbl_PlayerName");
        this.score = _parent.GetChildControl<UILabelEx>("Lbl_Score");
    }

    public void SetGroupValue(GuildWarRankInfo _guildInfo)
    {
        // With null input, sid becomes 0, the row is hidden and its contents are cleared.
        // Otherwise the row is activated and filled.
        this.sid = _guildInfo == null ? 0 : _guildInfo.sid;
        this.parent.SetActive(_guildInfo != null);
        if (_guildInfo == null)
        {
            ClearGroup();
        }
        else
        {
            RefIcon.SetGuildIcon(this.guildIcon, _guildInfo.icon);
            this.guildName.text = string.Format("{0}({1})", _guildInfo.name, Singleton<LoginMgr>.Instance.GetServerNumber(_guildInfo.serverId));
            this.score.text = _guildInfo.score.ToString();
            // Naming the row by its rank, zero-padded to 8 digits, makes the text order of the
            // names match the number order of the ranks. For example, rank 2 becomes "00000002",
            // which comes before "00000010".
            this.parent.name = _guildInfo.rank.ToString("D8");
        }
    }
}
