/*
 * Drives a clickable stronghold UI element. SetGroupValue binds a StrongHoldInfo, takes its id as
 * sid and shows or hides the parent object, then either clears the group or calls the virtual
 * Refresh, which subclasses override to draw. ViewStrongHold is the click action. It reads the
 * global guild war state from GuildWarMgr and hands off to a plunder-stage or garrison-stage
 * handler. Each handler either shows a localized message or sends a request and sometimes opens a
 * window. The stored strongHoldInfo is shared by the subclass drawing code and these handlers.
 */
using System;
using UnityEngine;

public class BaseStronghold : UIGroup
{
    /// <summary>
    /// Bound by SetGroupValue. It can be null, or hold a null strongHold, after clearing.
    /// </summary>
    protected StrongHoldInfo strongHoldInfo;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
    }

    public void SetGroupValue(StrongHoldInfo _data)
    {
        // sid is 0 whenever the data or its strongHold is missing. The next line uses that 0 to
        // hide the element.
        this.sid = (_data != null && _data.strongHold != null) ? _data.strongHold.ID : 0;
        parent.SetActive((sid == 0) ? false : true);

        // Stored before the null check, so a cleared group keeps the null. Refresh in
        // UIStrongholdGroup tests for that null and returns.
        this.strongHoldInfo = _data;

        if (_data == null || _data.strongHold == null)
        {
            ClearGroup();
            return;
        }

        // Reached only with a non-null strongHold, so overrides can read strongHold fields once
        // they pass the same guard.
        Refresh();
    }

    public virtual void Refresh() { }

    protected void ViewStrongHold()
    {
        // Close only shows a message. GuildWarState_ComeToEnd and any other state ignore the
        // click.
        switch (PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.state)
        {
            case GuildWarState.Close:
                GameMessage.ShowMessage("$GuildWar_Time3");
                break;
            case GuildWarState.Plunder:
                this.ViewStrongHoldInPlunder();
                break;
            case GuildWarState.Garrison:
                this.ViewStrongHoldInGarrison();
                break;
            case GuildWarState.GuildWarState_ComeToEnd:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 攻略期间查看据点信息
    /// </summary>
    protected void ViewStrongHoldInPlunder()
    {
        // Time left in the current stage, measured against the local clock. It goes negative once
        // stageDueTime has passed, and that also satisfies the under-3-minute checks below.
        TimeSpan _leftTime = PluginSingleton<GuildWarMgr>.Instance.guildWarInfo.stageDueTime.Subtract(System.DateTime.Now);

        // An empty point refuses entry in the last 3 minutes of the stage. Otherwise it can be
        // entered if no guild has signed up for it or the player's own guild is among those signed
        // up.
        if (strongHoldInfo.state == StrongHoldState.Empty)
        {
            if (_leftTime.TotalMinutes < 3)
            {
                GameMessage.ShowMessage("GuildWar_Calculate");
            }
            else
            {
                if ((strongHoldInfo.signGuildList.Count <= 0) || strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
                {
                    PluginSingleton<GuildWarMgr>.Instance.Send_EnterPlunderPrepare((int)sid);
                }
                else
                {
                    GameMessage.ShowMessage("Stronghold_NotSignup");
                }
            }
        }
        else if (strongHoldInfo.state == StrongHoldState.StrongHoldState_Broken)
        {
            GameMessage.ShowMessage("Stronghold_Token2");
        }
        else
        {
            // Own guild holds the point: the team query is sent and the defender team window opens
            // for the same id.
            if (strongHoldInfo.selfPoint)
            {
                PluginSingleton<GuildWarMgr>.Instance.Send_QueryPointTeam((int)sid);
                BaseWindowWrapper<GuildWarDefendWindow>.instance.OpenPointTeamWindow((int)sid);
            }
            else
            {
                // Another guild's point can be attacked only if all of these hold: own guild is
                // signed up, the point is in Garrison state, more than 3 minutes remain, and the
                // daily fight count is under the limit. A signed-up guild clicking a point in any
                // other state gets no message.
                if (strongHoldInfo.signGuildList.Contains(PluginSingleton<GuildMgr>.Instance.longGuildId))
                {
                    if (strongHoldInfo.state == StrongHoldState.StrongHoldState_Garrison)
                    {
                        if (_leftTime.TotalMinutes < 3)
                        {
                            GameMessage.ShowMessage("GuildWar_Calculate");
                        }
                        else if (PluginSingleton<DailyRefreshValueMgr>.Instance.GetDailyRefreshValue(DailyRefresh_ValueType.GuildWarFighting) < PluginSingleton<GeneralDefine>.Instance.GuildWarDailyChallengeCount)
                        {
                            PluginSingleton<GuildWarMgr>.Instance.Send_EnterPlunderPrepare((int)sid);
                        }
                        else
                        {
                            GameMessage.ShowMessage("TimesOut");
                        }
                    }
                }
                else
                {
                    GameMessage.ShowMessage("Stronghold_NotSignup");
                }
            }
        }
    }

    /// <summary>
    /// 守卫期间查看据点信息
    /// </summary>
    protected void ViewStrongHoldInGarrison()
    {
        // A guildID of 0 or below means nobody owns the point.
        if (strongHoldInfo.guildID <= 0)
        {
            GameMessage.ShowMessage("Stronghold_Empty");
        }
        else
        {
            if (strongHoldInfo.selfPoint)
            {
                PluginSingleton<GuildWarMgr>.Instance.Send_QueryPointTeam((int)sid);
                BaseWindowWrapper<GuildWarDefendWindow>.instance.OpenPointTeamWindow((int)sid);
            }
            else
            {
                // GuildWarWindow opens GuildWarSignWindow when a successful S_GuildWar_SignupInfo
                // reply arrives.
                PluginSingleton<GuildWarMgr>.Instance.Send_GuildPointSignupInfo((int)sid);
            }
        }
    }
}
