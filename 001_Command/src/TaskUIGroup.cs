/*
 * Drives one task row in a task list. SetData resets the row's widgets, then shows a claim button,
 * a go button or a finished state according to the task's state, names the row for sorting and
 * fills its rewards. Clicking claim sends the pick-up request and sets bGetRwdButtonClicked. The
 * next received-state SetData then slides and fades the row out, and the flag is cleared and the
 * row hidden only when that tween ends. While the flag is set, SetActive(false) is ignored, so the
 * row stays visible through the animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskUIGroup : UIGroup
{
	UILabelEx lbl_Name;
	UISprite spt_Icon;
	UILabelEx lbl_Content;
	UILabelEx lbl_Now;
	UIButtonEx btn_Go;
	public UIButtonEx btn_Get;
	public UILabel lbl_GetBtn_Text;
    UILabel tasklabel;
	int curPrizeID = 0;
	/// <summary>
	/// Reward widgets keyed by reward UniformID, kept across SetData calls so a reused row recycles
	/// them.
	/// </summary>
	Dictionary<int, ItemGroup> rewards = new Dictionary<int, ItemGroup>();
	UITable rewardContainer;
    /// <summary>
    /// Set when the claim request is sent. Cleared when a fund or month-card task shows its
    /// received state, or when the disappear tween ends. While set, it also pins the row's sort
    /// prefix to 0.
    /// </summary>
    private bool bGetRwdButtonClicked = false;

	public override void InitGroup(GameObject _parent)
	{
		base.InitGroup(_parent);

		lbl_Name = _parent.GetChildControl<UILabelEx>("Lbl_Name");
		spt_Icon = _parent.GetChildControl<UISprite>("Spt_Icon");
		lbl_Content = _parent.GetChildControl<UILabelEx>("Lbl_Content");
		lbl_Now = _parent.GetChildControl<UILabelEx>("Lbl_Now");

        btn_Go = _parent.GetChildControl<UIButtonEx>("Btn_Go");
		btn_Get = _parent.GetChildControl<UIButtonEx>("Btn_Get");
		lbl_GetBtn_Text = _parent.GetChildControl<UILabelEx>("Btn_Get/Lbl_Content");
        tasklabel = _parent.GetChildControl<UILabel>("Lbl_NoTime");

		btn_Go.gameObject.SetActive(false);
		btn_Get.gameObject.SetActive(false);

        PluginSingleton<PlayerInforMgr>.Instance.SetTaskShare(false);

        rewardContainer = _parent.GetChildControl<UITable>("Reward");

		parent.SetActive(true);
	}

	/// <summary>
	/// Sends the pick-up request and flags the row, so the following received-state SetData
	/// animates the row out instead of hiding it at once.
	/// </summary>
	void OnGetPrize(int taskID)
	{
		Singleton<TaskMgr>.Instance.Send_C0248_PickUpTaskPrize(taskID);
        bGetRwdButtonClicked = true;
	}

	void OnGoto(int taskID)
	{
		Task curTask = null;
		if (!Singleton<TaskMgr>.Instance.tasks.TryGetValue(taskID, out curTask))
		{
			Debug.LogError("OnGoto notexist taskID:" + taskID);
			return;
		}

		// Maps the task's type to the window where it can be progressed; types with no case make
		// the click do nothing.
		switch (curTask.refData.TaskName)
		{
			case TaskInfo.DailyGeneralChallenge:
				DefaultOpen.OpenRiskLevelWindow(AdventureType.General);
				break;
			case TaskInfo.DailyHeroChallenge:
				DefaultOpen.OpenRiskLevelWindow(AdventureType.Hero);
				break;
			case TaskInfo.DailyCrossSpaceRace:
				DefaultOpen.OpenPvpWindow();
				break;
			case TaskInfo.DailyOfferings:
				DefaultOpen.OpenDivinationWindow();
				break;
			case TaskInfo.DailyBossChallenge:
				DefaultOpen.OpenBossLevelWindow();
				break;
			case TaskInfo.DailyRmbBet:
				break;
			case TaskInfo.WorldBossFighting:
				DefaultOpen.OpenWorldBossWindow();
				break;
			case TaskInfo.TowerCount:
				DefaultOpen.OpenClimbTowerWindow();
				break;
			case TaskInfo.StrengthenTreasure:
				DefaultOpen.OpenTrialWindow();
				break;
			case TaskInfo.Gear:
				DefaultOpen.OpenEquipWindow();
				break;
			case TaskInfo.MonthCard:
			case TaskInfo.FundTask:
				DefaultOpen.OpenRechargeWindow();
				break;
			case TaskInfo.GoldTree:
				BaseWindowWrapper<PlayerResourceBarWindow>.instance.OpenGoldTreeWindow();
				break;
			case TaskInfo.BuyGoldCount:
				DefaultOpen.OpenBuyGoldWindow();
				break;
			case TaskInfo.StrengthenSkill:
				DefaultOpen.OpenUpgradeWindow();
				break;
			case TaskInfo.OpenChest:
				DefaultOpen.OpenHeroWindow(CardDetailType.CardDetail_Info);
				break;
			case TaskInfo.SpectrumArena:
				DefaultOpen.OpenSkyArenaWindow();
				break;
			case TaskInfo.SpectrumAltar:
				DefaultOpen.OpenElementLevel();
				break;
			case TaskInfo.BlackMarket:
				DefaultOpen.OpenMarketShopWindow(MarketTab.Mysteryshop);
				break;
            case TaskInfo.Share:
                PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_7_3");
                PluginSingleton<PlayerInforMgr>.Instance.SetTaskShare(true);
                break;
            case TaskInfo.GiftCoin:
                //跳转到绑定facebook window，如果没绑定facebook
                if (PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo == null)
                {
                    string _str = string.Empty;
                    if(PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin)
                    {
                        _str = "LoginFacebookNotice";
                    }
                    else 
                    {
                        _str = "BindFacebookNotice";
                    }
                    //没绑定facebook是否要打开提示框，
                    BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                        GameMessage.GetLang(_str),
                        () =>
                        {
                            //从绑定facebook打开好友分享赠送体力
                            PluginSingleton<ThirdPlatformMgr>.Instance.getSDKConfig("15_4");
                        },
                        BaseWindowWrapper<SystemPromptWindow>.instance.DoClose);
                }
                else
                {
                    // When the account is bound but not logged in, only the login notice is shown,
                    // and returning skips the share window.
                    if (PluginSingleton<PlayerInforMgr>.Instance.isFacebookBindAndUnLogin)
                    {
                        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("LoginFacebookNotice"));
                        return;
                    }
                    BaseWindowWrapper<ENShareFriendWindow>.instance.typeInShow = FBWInShowType.GiveStrength;
                    BaseWindowWrapper<ENShareFriendWindow>.instance.DoOpen();
                }
                break;
		    case TaskInfo.PopToBuyActivity:
				DefaultOpen.PopToBuyActivity();
				break;
		}
	}


	public void SetData(Task data)
	{
		lbl_Name.text = data.refData.GetCompleteTitle();
		lbl_Content.text = data.GetDescription();
		lbl_Now.text = data.GetProcess();

		RefIcon.SetSprite(spt_Icon, data.refData.Icon);

		// Every widget is hidden and the font size and button text are reset first, because the
		// row is reused and earlier states may have changed them.
		lbl_Now.gameObject.SetActive(false);
		btn_Go.gameObject.SetActive(false);
		btn_Get.gameObject.SetActive(false);
        tasklabel.gameObject.SetActive(false);

        lbl_GetBtn_Text.text = GameMessage.GetLang("$Win_MissionAndAchieve_Get");
        lbl_Now.fontSize = 60;

        int index = 1;
		switch (data.GetState())
		{
			case TaskStateType.Received:

				//由[領取]換為[已領取]visible按鈕
				if (data.refData.TaskName == TaskInfo.FundTask)
				{
					lbl_Now.gameObject.SetActive(true);
                    lbl_Now.fontSize = 40;
                    lbl_Now.text = GameMessage.GetLang("forever");
                    bGetRwdButtonClicked = false;

					btn_Get.gameObject.SetActive(true);
					btn_Get.isEnabled = false;
					lbl_GetBtn_Text.text = GameMessage.GetLang("GetDone");
				}
				else if (data.refData.TaskName == TaskInfo.MonthCard)
				{
					lbl_Now.gameObject.SetActive(true);
                    lbl_Now.text = string.Format(GameMessage.GetLang("LeftDays"), Singleton<ShopBuyCrystalMgr>.Instance.GetGeneralCardRemainDays());
					if (PluginSingleton<VersionMgr>.Instance.ruPlural)
					{//处理俄语的 天数
						lbl_Now.text = string.Format(GameMessage.GetDesc("DaysBefore",
							Singleton<ShopBuyCrystalMgr>.Instance.GetGeneralCardRemainDays(), PluralUnit.Day, false)
							, new object[] { });
					}
                    lbl_Now.fontSize = 40;
                    bGetRwdButtonClicked = false;
					btn_Get.gameObject.SetActive(true);
					btn_Get.isEnabled = false;
					lbl_GetBtn_Text.text = GameMessage.GetLang("GetDone");
				}
				else
				{
                    // For other received tasks, a row whose claim was just clicked slides out;
                    // otherwise it is hidden at once.
                    if (!bGetRwdButtonClicked)
                    {
                        SetActive(false);
                    }
                    else
                    {
                        DispearGroup(parent); 
                    }
				}
				break;
			case TaskStateType.Reward:
				//领取奖励
				btn_Get.gameObject.SetActive(true);
				btn_Get.isEnabled = true;
				// Set replaces any earlier handler, so a reused row never fires with a stale task
				// ID.
				EventDelegate.Set(btn_Get.onClick, () => { OnGetPrize(data.refData.ID); });
				index = 0;
				break;
			case TaskStateType.Success:

				if (data.IsGiverPowerTask())
				{
                    tasklabel.gameObject.SetActive(true);
                    tasklabel.text = GameMessage.GetLang("NoTime");
				}
				else
				{
                    lbl_Now.gameObject.SetActive(true);
					btn_Go.gameObject.SetActive(true);

					index = 1;
					EventDelegate.Set(btn_Go.onClick, () => { OnGoto(data.refData.ID); });
				}
				break;
		}

        // Keeps a just-claimed row at prefix 0 so it does not jump position while it animates out.
        if (bGetRwdButtonClicked)
        {
            index = 0;
        }
		// The table sorts rows by name. Prefix 0 puts a row ahead of rows with prefix 1, and the
		// SortID is zero-padded to ten digits so alphabetic order follows numeric order:
		// 0_0000000042 sorts before 1_0000000007.
		parent.name = string.Format("{0}_{1:D10}", index, data.refData.SortID);

		curPrizeID = data.refData.PrizeID;
		TaskRewardUtilty.SetTaskRewardData(rewardContainer, curPrizeID, ref rewards);

		// Runs after the rewards are set; during a claim animation, SetActive ignores this hide.
		if (!data.CheckShowCondition())
		{
			SetActive(false);
		}
	}

	/// <summary>
	/// Hiding is refused while a claim animation is pending. DispearGroup clears the flag before
	/// hiding, so its own hide goes through.
	/// </summary>
	public void SetActive(bool isActive)
	{
        if (bGetRwdButtonClicked && !isActive)
        {
            return;
        }
        parent.SetActive(isActive);
	}

	void DispearGroup(GameObject _itemGO)
	{
		// Fades alpha to 0 and moves the row to x -1450 over 0.35 seconds, keeping its current y.
		TweenAlpha ta = TweenAlpha.Begin(_itemGO, 0.35f, 0);
        TweenPosition tp = TweenPosition.Begin(_itemGO, 0.35f, new Vector3(-1450, _itemGO.transform.localPosition.y));
        
        // One-shot handler that rewrites the tween start values and resets both tweens, so the row
        // is back at full alpha and x 0 when shown again. It then asks the table to reposition and
        // clears the flag before hiding.
        EventDelegate.Add(ta.onFinished, () =>
        {
            ta.from = 1f;
            tp.from = new Vector3(0, _itemGO.transform.localPosition.y);  //设置回来。
            ta.ResetToBeginning();
            tp.ResetToBeginning();
            UITable curTable = _itemGO.transform.parent.GetComponent<UITable>();
            if (null != curTable)
            {
                curTable.repositionNow = true;
            }
            bGetRwdButtonClicked = false;
            SetActive(false);
        }, true);
	}
};
