/*
 * Draws one stronghold marker on the guild war map. InitGroup binds child controls by path.
 * Refresh sets the icons, the map position from the table's XPos/YPos, the first reward, the state
 * visuals for the current war stage and the click handler. It also starts or stops a tween and an
 * effect. Refresh runs through SetGroupValue and also directly from
 * GuildWarWindow.UpdateStrongHold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStrongholdGroup : BaseStronghold
{
    protected UILabelEx pointName;
    protected UISprite pointIcon;
    protected UISprite underIcon;
    protected UISprite pointState;
    protected UILabelEx showCount;
    protected TweenPosition tween;
    protected GameObject fighting;
    protected GameObject free;
    protected GameObject selfFlag;

    protected UISprite rewardIcon;
    protected UILabelEx rewardCount;

    protected UILabelEx fighterName;
    protected UILabelEx fighterLevel;
    protected UISprite fighterIcon;

    /// <summary>
    /// Null while no effect is running. It is public because GuildWarWindow.ScaleWindowBg rescales
    /// it.
    /// </summary>
    public UIEffect effect;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        // Makes sure the parent has a UIEventTrigger, so Refresh can attach the click handler.
        this.groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);

        this.pointName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        this.pointIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        this.underIcon = _parent.GetChildControl<UISprite>("Spt_Bg");
        this.pointState = _parent.GetChildControl<UISprite>("Container_Free/Spt_State");
        this.showCount = _parent.GetChildControl<UILabelEx>("Lbl_Count");
        // The tween sits on the same Spt_Icon object as pointIcon and moves the icon.
        this.tween = _parent.GetChildControl<TweenPosition>("Spt_Icon");


        this.fighting = _parent.GetChildControl<Transform>("Container_Fighting").gameObject;
        this.free = _parent.GetChildControl<Transform>("Container_Free").gameObject;
        this.selfFlag = _parent.GetChildControl<Transform>("Container_Free/Spt_Flag").gameObject;

        this.rewardIcon = _parent.GetChildControl<UISprite>("Container_Free/Lbl_Reward/Spt_Icon");
        this.rewardCount = _parent.GetChildControl<UILabelEx>("Container_Free/Lbl_Reward");

        this.fighterName = _parent.GetChildControl<UILabelEx>("Container_Fighting/Lbl_GuildName");
        this.fighterLevel = _parent.GetChildControl<UILabelEx>("Container_Fighting/Lbl_Level");
        this.fighterIcon = _parent.GetChildControl<UISprite>("Container_Fighting/Spt_Player");
    }

    public override void Refresh()
    {
        // Guards direct calls from GuildWarWindow on a group that was cleared.
        if(this.strongHoldInfo == null || this.strongHoldInfo.strongHold == null)
        {
            return;
        }

        RefIcon.SetSprite(this.pointIcon, this.strongHoldInfo.strongHold.Icon);
        RefIcon.SetSprite(this.underIcon, this.strongHoldInfo.strongHold.UnderIcon);

        this.RefreshState();

        //奖励信息
        List<RewardStruct> rewards = RefReward.GetRewardList(this.strongHoldInfo.strongHoldQuality.RewardID, null);
        // Shows only the first reward, since the loop breaks after one pass. An empty list leaves
        // the previous icon and count.
        for (int i = 0; i < rewards.Count; ++i )
        {
            RewardStruct _reward = rewards[i];

            RefIcon.SetSprite(rewardIcon, RefUniformItem.GetItemIconID(_reward.ItemType, _reward.ItemID));
            rewardCount.text = _reward.count.ToString();

            break;
        }

        // Clicks go to BaseStronghold.ViewStrongHold.
        EventDelegate.Add(this.groupButton.onClick, ViewStrongHold);

        // Table coordinates are local to strongholdRoot, the clone's parent.
        this.parent.transform.localPosition = new Vector2(this.strongHoldInfo.strongHold.XPos, this.strongHoldInfo.strongHold.YPos);

        // There is no tween or effect when the war is closed or the point is Full or Occupied.
        // Otherwise the new effect is scaled by the root's current scale, which keeps it in step
        // with later ratio scaling in ScaleWindowBg.
        if (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state == GuildWarState.Close ||
            strongHoldInfo.state == StrongHoldState.StrongHoldState_Full ||
            strongHoldInfo.state == StrongHoldState.StrongHoldState_Occupied)
        {
            tween.enabled = false;
            UIWidgetEffect.StopEffect(this.parent);
            effect = null;
        }
        else
        {
            tween.enabled = true;
            effect = UIWidgetEffect.BeginEffect(BaseWindowWrapper<GuildWarWindow>.instance, "UI_Stronghold", this.parent, true);
            effect.ScaleEffect(this.parent.transform.parent.localScale.x);
        }
        
    }

    private void RefreshState()
    {
        // GuildWarState_ComeToEnd is drawn like Plunder. Close shows only the free panel, with no
        // flag, count or state icon.
        switch (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state)
        {
            case GuildWarState.Plunder:
            case GuildWarState.GuildWarState_ComeToEnd:
                RefreshStateInPlunder();
                break;
            case GuildWarState.Garrison:
                RefreshStateInGarrison();
                break;
            case GuildWarState.Close:
                this.fighting.SetActive(false);
                this.free.SetActive(true);
                this.selfFlag.SetActive(false);
                RefIcon.SetSprite(this.pointState, string.Empty);
                this.showCount.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    private void RefreshStateInPlunder()
    {
        string _state = string.Empty;

        // Chooses the state sprite key. An empty point is Able if it is open or own-signed,
        // otherwise Fighting. An own point shows End only when Broken, otherwise blank. Another
        // guild's point with own signup is Able in Garrison, End when Broken, otherwise blank.
        // Without own signup it is End when Broken, otherwise Fighting.
        if (strongHoldInfo.state == StrongHoldState.Empty)
        {
            if ((strongHoldInfo.signGuildList.Count <= 0) || strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
            {
                _state = "GuildWarHold_Able";
            }
            else
            {
                _state = "GuildWarHold_Fighting";
            }
        }
        else
        {
            if (strongHoldInfo.selfPoint)
            {
                if (strongHoldInfo.state == StrongHoldState.StrongHoldState_Broken)
                {
                    _state = "GuildWarHold_End";
                }
            }
            else
            {
                if (strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
                {
                    if (strongHoldInfo.state == StrongHoldState.StrongHoldState_Garrison)
                    {
                        _state = "GuildWarHold_Able";
                    }
                    else if (strongHoldInfo.state == StrongHoldState.StrongHoldState_Broken)
                    {
                        _state = "GuildWarHold_End";
                    }
                }
                else
                {
                    if (strongHoldInfo.state == StrongHoldState.StrongHoldState_Broken)
                    {
                        _state = "GuildWarHold_End";
                    }
                    else
                    {
                        _state = "GuildWarHold_Fighting";
                    }
                }
            }
        }

        RefIcon.SetSprite(this.pointState, _state);

        // An owned point shows the owner guild's name, and an unowned one shows the table name.
        this.pointName.text = strongHoldInfo.guildID > 0 ? strongHoldInfo.ownerGuildName : strongHoldInfo.strongHold.GetName();

        // Occupied and Full both switch to the fighting panel, which shows the challenger.
        bool isOccupied = strongHoldInfo.state == StrongHoldState.StrongHoldState_Occupied ||
            strongHoldInfo.state == StrongHoldState.StrongHoldState_Full;
        this.fighting.SetActive(isOccupied);
        this.free.SetActive(!isOccupied);

        this.showCount.gameObject.SetActive(false);

        this.selfFlag.SetActive(strongHoldInfo.selfPoint && strongHoldInfo.state != StrongHoldState.Empty);

        if (isOccupied)
        {
            // A fighting state with no challenger logs an error and returns, leaving the fighter
            // labels from the previous draw.
            if(strongHoldInfo.challenger == null)
            {
                Debug.LogError("战斗状态但是没有挑战者信息,  服务端数据有问题");
                return;
            }

            this.fighterName.text = strongHoldInfo.challenger.guildName + ":" + strongHoldInfo.challenger.name;
            this.fighterLevel.text = strongHoldInfo.challenger.teamLevel.ToString();
            RefIcon.SetSprite(this.fighterIcon, strongHoldInfo.challenger.icon);
        }
    }

    private void RefreshStateInGarrison()
    {
        this.fighting.SetActive(false);
        this.free.SetActive(true);

        // The count label is shown only for owned points.
        this.showCount.gameObject.SetActive(strongHoldInfo.guildID == 0 ? false : true);

        if(strongHoldInfo.guildID == 0)
        {
            this.pointName.text = strongHoldInfo.strongHold.GetName();
            this.showCount.text = string.Empty;
        }
        else if (strongHoldInfo.selfPoint)
        {
            this.pointName.text = strongHoldInfo.ownerGuildName;
            // Own point: garrisoned defenders against the quality's DefenderCount.
            this.showCount.text = GameMessage.GetLang("Point_DefenderCount", strongHoldInfo.garrisonCount,
                strongHoldInfo.strongHoldQuality.DefenderCount);
        }
        else
        {
            this.pointName.text = strongHoldInfo.ownerGuildName;
            // Another guild's point: the number of signed-up guilds against the quality's
            // SignupCount, always in white.
            this.showCount.text = GameMessage.GetLang("Point_SignupCount",
                "[FFFFFF]", strongHoldInfo.signGuildList.Count, strongHoldInfo.strongHoldQuality.SignupCount);
        }

        this.selfFlag.SetActive(strongHoldInfo.selfPoint);
        RefIcon.SetSprite(this.pointState, string.Empty);
    }
    
}
