/*
 * Drives one row of the main-task list. SetData fills the row from an AchievementInfo: it sets the
 * labels, the icon and the reward icons, shows either the Go button or the Get button, and renames
 * the parent object with a sort key so the table can order it. The Get button calls OnGetPrize,
 * which sends a pickup request and raises bGetRwdButtonClicked. The next SetData on this row then
 * starts DispearGroup, and SetActive ignores hide requests until the tween's finish callback
 * clears the flag. That callback then either hides the row or fills it again. The Go button calls
 * OnMainTaskGoTo, which opens a window chosen by the achievement kind.
 */
using UnityEngine;
using System.Collections.Generic;
using core;

/// <summary>
/// 主线任务UIGroup
/// </summary>
public class MainTaskUIGroup : UIGroup
{
    UILabelEx lbl_Name = null;
    UISprite spt_Icon = null;
    UILabelEx lbl_Content = null;
    UILabelEx lbl_Now = null;
    UIButtonEx btn_Go = null;
    public UIButtonEx btn_Get = null;
    /// <summary>
    /// Prize id whose rewards were last drawn into rewardContainer, so a repeated SetData with the
    /// same prize skips the rebuild. It starts at 0, so a row whose prizeId is 0 never draws
    /// rewards through this path.
    /// </summary>
    private int curPrizeID = 0;

    /// <summary>
    /// Passed by ref to TaskRewardUtilty on every rebuild, so the reward item groups live here
    /// across SetData calls.
    /// </summary>
    Dictionary<int, ItemGroup> rewards = new Dictionary<int, ItemGroup>();
    UITable rewardContainer = null;
    /// <summary>
    /// Raised by OnGetPrize and cleared only in the DispearGroup finish callback. While it is true,
    /// SetActive(false) does nothing and SetData plays the disappear animation.
    /// </summary>
    bool bGetRwdButtonClicked = false;   // 点击领取奖励按钮

    /// <summary>
    /// 初始化控件
    /// </summary>
    /// <param name="_parent"></param>
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        lbl_Name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        spt_Icon = _parent.GetChildControl<UISprite>("Spt_Icon");
        lbl_Content = _parent.GetChildControl<UILabelEx>("Lbl_Content");
        lbl_Now = _parent.GetChildControl<UILabelEx>("Lbl_Now");
        btn_Go = _parent.GetChildControl<UIButtonEx>("Btn_Go");
        btn_Get = _parent.GetChildControl<UIButtonEx>("Btn_Get");
        rewardContainer = _parent.GetChildControl<UITable>("Reward");

        // The row starts visible; SetData may hide it again by state or by show condition.
        parent.SetActive(true);
    }


    /// <summary>
    /// 领取奖励
    /// </summary>
    void OnGetPrize(int taskID)
    {
        AchievementInfo info = null;
        // The task ID is looked up in the manager's full achievement table. An unknown ID, or a
        // prizeSid of 0, logs and returns before anything is sent, so the flag stays false and no
        // animation follows.
        if (!Singleton<AchivementMgr>.Instance.achieves.TryGetValue(taskID, out info ))
        {
            Debug.LogError("OnGetPrize not exist achieveID: " + taskID);
            return;
        }

        if (info.prizeSid == 0)
        {
            Debug.LogError("OnGetPrize not prizeSid = 0, achieveID: " + taskID);
            return;
        }
        Singleton<AchivementMgr>.Instance.C024c_PickUpAchievePrize(info.prizeSid);
        // The flag is raised as soon as the request is sent, not when the server answers. The next
        // SetData on this row plays the disappear effect whatever state it then reports.
        bGetRwdButtonClicked = true;
    }

    /// <summary>
    /// 前往
    /// </summary>
    void OnMainTaskGoTo(AchievementInfo achieve)
    {
        if (achieve == null)
        {
            return;
        }            

        // Only the kinds accepted by CheckMainTaskHasGoto ever show the Go button, so a new case
        // here also needs an entry there.
        switch (achieve.refData.AchieveName)
        {
            case Achievement.NormalLevel:       // 前往：主线关卡
            case Achievement.NormalMapLevel:    // 前往：指定副本
            case Achievement.NormalGroupLevel:  // 前往：指定章节
            case Achievement.NormalLevelStar:   // 前往：副本星级
                {
                    // The level to open is taken from SecondArgsList at the achievement's current
                    // index, so index must be inside that list.
                    DefaultOpen.OpenLevelPrepareWindow(RefLevel.GetRefLevel(achieve.refData.SecondArgsList[achieve.index]), null);
                }break;
            case Achievement.ClimbLevel:        // 前往：爬塔关卡
                {
                   DefaultOpen.OpenClimbTowerWindow();
                }break;
            case Achievement.TrialLevel:        // 前往：秘境
                {
                    DefaultOpen.OpenTrialWindow();
                }break;
            case Achievement.PvP:               // 前往：pvp    
            case Achievement.PvpNum:       
                {
                    DefaultOpen.OpenPvpWindow();
                }break;
            case Achievement.RiskLevel:         // 前往：试炼关卡
                {
                    DefaultOpen.OpenRiskLevelWindow();
                }break;
            case Achievement.EquipOne:          // 前往：装备
                {
                    DefaultOpen.OpenEquipWindow();
                }break;
            case Achievement.AllHeroOneStar:    // 前往：英雄
                {
                    DefaultOpen.OpenHeroWindow(CardDetailType.Info);
                }break;
            case Achievement.GradeHeroOne:      // 前往：英雄星级
                {
                    DefaultOpen.OpenHeroWindow(CardDetailType.Star);
                }break;
            case Achievement.GradeOneHeroNum:   // 前往：英雄等级
                {
                    DefaultOpen.OpenHeroWindow(CardDetailType.Info);
                }break;
            case Achievement.EliteElementLevel: // 前往：精英关卡通关
                {
                    DefaultOpen.OpenRiskLevelWindow();
                }break;
            case Achievement.DayReward:
            case Achievement.DayFate:           // 前往：天命之神
                {
                    DefaultOpen.OpenDivinationWindow();
                }break;
            case Achievement.FormTeamLvl:       // 前往：生成平民队伍
                {
                    DefaultOpen.OpenNormalTeamWindow();
                }break;
            case Achievement.EquipStar:         // 前往：材料升星
                {
                    DefaultOpen.OpenEquipWindow();
                }break;
            case Achievement.ChampionshipWarWin:    // 前往：锦标赛主界面
                {
                    DefaultOpen.OpenChampionshipWindow();
                }break;
            case Achievement.GuildWarWin:       // 前往：军团战主界面
                {
                    DefaultOpen.OpenGuildWindow();
                }break;
            case Achievement.EnhanceTimes:
                {
                    DefaultOpen.OpenEquipWindow();
                }break;
            case Achievement.ShareDaily:        // 分享到FaceBook 
                {
                    // With no bind info, a tooltip shows the login or bind notice, depending on
                    // isFacebookBindAndUnLogin, and confirming calls getSDKConfig. With bind info
                    // but not logged in, only the login notice shows. Otherwise the share window
                    // opens in InvintFriend mode.
                    if (PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo == null)
                    {
                        string tipDesLangKey = string.Empty;
                        if (PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin)
                        {
                            tipDesLangKey = "LoginFacebookNotice";
                        }
                        else
                        {
                            tipDesLangKey = "BindFacebookNotice";
                        }
                        Debug.Log("pleasebindyoufacebookfirst");
                        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang(tipDesLangKey), delegate ()
                        {
                            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_4");
                        }, BaseWindowWrapper<SystemPromptWindow>.instance.DoClose);
                    }
                    else
                    {
                        if (PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin)
                        {
                            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("LoginFacebookNotice"));
                        }
                        else
                        {
                            BaseWindowWrapper<ENShareFriendWindow>.instance.typeInShow = FBWInShowType.InvintFriend;
                            BaseWindowWrapper<ENShareFriendWindow>.instance.DoOpen();
                        }
                    }
                }break;
            default:
                {
                    // 暂无功能
                }break;
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetData(AchievementInfo data)
    {
        // 激活对象，可能执行刷新时会关闭
        SetActive(true);

        // The achievement id is kept in sid so the owner can find this row again for a per-id
        // refresh.
        sid = data.data.achieveId;

        lbl_Name.text = data.title;
        lbl_Content.text = data.description;
        lbl_Now.text = data.processInfo;

        RefIcon.SetSprite(spt_Icon, data.refData.Icon);

        // The progress label shows only for NOREACH. Go needs NOREACH plus a supported kind, and
        // Get shows only for Reach, so in FINISH no button is visible.
        bool bGo = CheckMainTaskHasGoto(data);
        lbl_Now.gameObject.SetActive(data.indexState == TaskStateType.NOREACH);
        btn_Go.gameObject.SetActive(data.indexState == TaskStateType.NOREACH && bGo);      // 可前往
        btn_Get.gameObject.SetActive(data.indexState == TaskStateType.Reach);

        // The table sort key: 0 for Reach, 1 for the other states. It becomes the first part of
        // the object name.
        int tableSortId = 1;
        // 消失（已完成的次序更靠后）
        switch (data.indexState)
        {
            case TaskStateType.FINISH:
                {
                    // A finished row is hidden unless a pickup was just clicked, in which case the
                    // disappear animation below handles it.
                    if (!bGetRwdButtonClicked)
                    {
                        SetActive(false);
                    }
                    break;
                }
            case TaskStateType.Reach:
                {
                    // EventDelegate.Set replaces any earlier handler, so repeated SetData calls do
                    // not stack clicks. The delegate captures this call's data.
                    EventDelegate.Set(btn_Get.onClick, delegate
                    {
                        OnGetPrize(data.refData.ID);
                    });
                    tableSortId = 0;
                    break;
                }
            case TaskStateType.NOREACH:
                {
                    tableSortId = 1;

                    EventDelegate.Set(btn_Go.onClick, delegate
                    {
                        OnMainTaskGoTo(data);
                    });

                    break;
                }
        }

        // After a pickup click the row fades out, and it keeps key 0 so it stays among the
        // claimable rows while it moves. SetData from the finish callback runs with the flag
        // already cleared, so the animation does not restart.
        if (bGetRwdButtonClicked)
        {
            DispearGroup(parent, data);
            tableSortId = 0;
        }

        // The sort ID is zero-padded to ten digits so that name order matches number order.
        // Example: Reach with SortID 42 gives "0_0000000042", which sorts before a NOREACH row
        // "1_0000000007".
        parent.name = string.Format("{0}_{1:D10}", tableSortId, data.refData.SortID);

        if (data.refData.AchieveName == Achievement.ChordMaster)
        {
            // For ChordMaster, the reward shown is one copy of the initial card: ConnectionID when
            // that card is awakened, else its ID. This list is rebuilt on every call and
            // curPrizeID is left alone.
            CardInfo cardInfo = PluginSingleton<CardListMgr>.Instance.GetInitCard();
            if (cardInfo != null)
            {
                RewardStruct rs = null;
                if (cardInfo.cardData.IsAwaken)
                {
                    rs = new RewardStruct(PrizeType.Card, cardInfo.cardData.ConnectionID, 1);
                }
                else
                {
                    rs = new RewardStruct(PrizeType.Card, cardInfo.cardData.ID, 1);
                }
                List<RewardStruct> list = new List<RewardStruct>();
                list.Add(rs);
                TaskRewardUtilty.SetTaskRewardData(rewardContainer, list, ref rewards); ;
            }
        }
        else if(curPrizeID != data.prizeId)
        {
            curPrizeID = data.prizeId;
            TaskRewardUtilty.SetTaskRewardData(rewardContainer, curPrizeID, ref rewards); ;            
        }

        // 强制关闭
        if (!data.CheckShowCondition())
        {
            // Runs last so that it can override every visibility choice above, except while a
            // pickup animation is pending.
            SetActive(false);
        }
    }

    /// <summary>
    ///  激活对象，可能执行刷新时会关闭
    /// </summary>
    public void SetActive(bool isActive)
    {
        // While a pickup animation is pending, hide requests are dropped so the fade can finish.
        // Show requests always pass.
        if (bGetRwdButtonClicked && !isActive)
        {
            return;
        }

        parent.SetActive(isActive);
    }

    /// <summary>
    /// 这些任务才有GOTO事件
    /// </summary>
    /// <returns></returns>
    bool CheckMainTaskHasGoto(AchievementInfo _achieve)
    {
        if (_achieve == null)
        {
            return false;
        }

        // Lists the same kinds that OnMainTaskGoTo handles. The result decides only whether the Go
        // button is shown.
        switch (_achieve.refData.AchieveName)
        {
            case Achievement.NormalLevel:
            case Achievement.NormalMapLevel:
            case Achievement.NormalGroupLevel:
            case Achievement.NormalLevelStar:
            case Achievement.ClimbLevel:
            case Achievement.TrialLevel:
            case Achievement.PvP:
            case Achievement.RiskLevel:
            case Achievement.EquipOne:
            case Achievement.AllHeroOneStar:
            case Achievement.GradeHeroOne:
            case Achievement.GradeOneHeroNum:
            case Achievement.EliteElementLevel:
            case Achievement.DayReward:
            case Achievement.DayFate:
            case Achievement.FormTeamLvl:
            case Achievement.EquipStar:
            case Achievement.ChampionshipWarWin:
            case Achievement.GuildWarWin:
            case Achievement.EnhanceTimes:
            case Achievement.PvpNum:
            case Achievement.ShareDaily:
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }


    /// <summary>
    /// 消退
    /// </summary>
    void DispearGroup(GameObject _itemGO, AchievementInfo _data)
    {
        // 消失效果
        TweenAlpha ta = TweenAlpha.Begin(_itemGO, 0.35f, 0);
        // Over 0.35 seconds the row fades to alpha 0 and slides to x = -1450, keeping its current
        // y.
        TweenPosition tp = TweenPosition.Begin(_itemGO, 0.35f, new Vector3(-1450, _itemGO.transform.localPosition.y));
        // The final true registers the callback for one firing, so each pickup adds only one
        // finish handler.
        EventDelegate.Add(ta.onFinished, delegate ()
        {
            // The tweens are reset to their start, alpha 1 and x = 0, so the row snaps back into
            // place visible before the table repositions it.
            ta.from = 1;
            tp.from = new Vector3(0, _itemGO.transform.localPosition.y);

            ta.ResetToBeginning();
            tp.ResetToBeginning();

            // Asks the parent table to lay its rows out again, since this row may now be hidden or
            // have a new sort name.
            var table = _itemGO.transform.parent.GetComponent<UITable>();
            if (null != table)
            {
                table.repositionNow = true;
            }

            // This must happen before SetActive(false) or SetData below. Otherwise the hide would
            // be ignored and SetData would start the fade again.
            bGetRwdButtonClicked = false;   // 恢复标志，防止消失逻辑进去多次

            // Uses the data object captured when the fade began: a finished task is hidden,
            // anything else is filled in again.
            if (_data.indexState == TaskStateType.FINISH)
            {
                SetActive(false);
            }
            else
            {
                SetData(_data);
            }
        }, true);
    }
}
