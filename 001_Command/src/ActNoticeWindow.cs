/*
 * Shows a one-off activity notice. SetType walks the configured notice entries and takes the first
 * one whose activity is currently displayed. It records that activity's end value in time, wires
 * the confirm button to the matching destination, sets the title and calls ShowNotice. ShowNotice
 * opens the window and downloads the picture named in the entry's pic_url markup. RefreshTimer is
 * hooked to the per-second timer during UI setup and rewrites the countdown label from time.
 * SetType uses the controls found in OnInitUIControlLogic, so it must run after that.
 */
using UnityEngine;

public class ActNoticeWindow : BaseWindowWrapper<ActNoticeWindow>
{
	private UILabelEx lblTime;
	private UILabelEx lblTitle;
	private UIButton btSure;
	private UITexture uiTexPic;
	private ActNoticeMessage ann;
	public ActNoticeType actNoticeWindowShowType;
	/// <summary>
	/// End value handed to TimeUtil.GetActivityTime; for PerdayConsume it holds endDay instead of
	/// an endTime.
	/// </summary>
	public int time;
	public string picDownLoadUrl;

	protected override void OnInitUIControlLogic()
	{
		lblTime = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		lblTitle = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
		btSure = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
		uiTexPic = uiPrefab.GetChildControl<UITexture>("Texture_Pic");

		// Set replaces the click list with DoClose alone. SetType later appends a navigation
		// callback with Add, so one click closes the window and then navigates.
		EventDelegate.Set(btSure.onClick, DoClose);
		ann = new ActNoticeMessage();
		Launch.TimerInSecond += RefreshTimer;
	}

	public void SetType()
	{
		foreach (RefActNotice hotSalePriority in RefActNotice.actNotice.Values)
		{
			// Once an earlier entry has chosen a type, later entries are skipped. If a type is
			// already set before the call, the whole loop does nothing.
			if (actNoticeWindowShowType == ActNoticeType.Null)
			{
				// act_ID must be numeric text; int.Parse throws on other text. A number with no
				// matching case leaves the type Null, so the next entry is tried.
				int priority = int.Parse(hotSalePriority.act_ID);
				switch ((ActNoticeType)(priority))
				{
					case ActNoticeType.TimeLimitDrawCard:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.TimeLimitDrawCard) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.TimeLimitDrawCard;
							var skin = ActivityMgr.Instance.timeDivineInfo;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.OnceRecharge:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.OnceRecharge) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.OnceRecharge;
							var skin = ActivityMgr.Instance.onceRechargeInfo;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.RechargeLottery:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.RechargeLottery) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.RechargeLottery;
							var skin = ActivityMgr.Instance.rechargeDrawInfo;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.AccumRecharge:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.AccumRecharge) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.AccumRecharge;
							var skin = ActivityMgr.Instance.accumRechargeInfo;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.RebateStore:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.RebateStore) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.RebateStore;
							RebateStoreInfo tempRebateStore = ActivityMgr.Instance.rebateStoreInfo;
							time = tempRebateStore.data.endTime;
						}
						break;
					case ActNoticeType.ConsumeLottery:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.ConsumeLottery) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.ConsumeLottery;
							core.CLActivityInfo.data skin = ActivityMgr.Instance.consumeDrawInfo;
							time = skin.endTime;
						}
						break;

					// This case is chosen by the consume-reward isOpen flag, not by the icon show
					// state the other cases check.
					case ActNoticeType.PerdayConsume:
						if (ActivityMgr.Instance.consumeRwdInfo.isOpen == true)
						{
							actNoticeWindowShowType = ActNoticeType.PerdayConsume;
							ConsumeRewardInfo tempSkin = ActivityMgr.Instance.consumeRwdInfo;
							time = tempSkin.endDay;
						}
						break;

					case ActNoticeType.FlameGoldRank:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.FlameGoldRank) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.FlameGoldRank;
							core.FGActivityInfo.data skin = ActivityMgr.Instance.flameGoldInfo;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.SaltEquip:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.SaltEquip) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.SaltEquip;
							core.SEActivityInfo.data skin = ActivityMgr.Instance.saltEquipInfo;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.Agate:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.Agate) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.Agate;
							core.AgateActivityInfo.data skin = ActivityMgr.Instance.agatePanel;
							time = skin.endTime;
						}
						break;

					case ActNoticeType.LevelTowerActivity:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.LevelTower) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.LevelTowerActivity;
							time = Singleton<ActivityTowerMgr>.Instance.towerInfo.endTime;
						}
						break;

					case ActNoticeType.SamTradeClubActivity:
						if (ActivityMgr.Instance.GetIconShowType(ActivityType.SamTrade) != core.ProtoEnum.IconShowType.IS_UNSHOW)
						{
							actNoticeWindowShowType = ActNoticeType.SamTradeClubActivity;
							time = ActivityMgr.Instance.samTradeInfo.endTime;
						}
						break;
				}

				// The type is non-Null here only when this entry's case matched and its activity
				// is visible, so the break below stops at the first such entry.
				if (actNoticeWindowShowType != ActNoticeType.Null)
				{
					if (actNoticeWindowShowType == ActNoticeType.RebateStore)
					{
						EventDelegate.Add(btSure.onClick, TurnToMeticShop);
					}
					else
					{
						EventDelegate.Add(btSure.onClick, TurnToActivity);
					}

					MainWindow.instance.ActNoticeIsShowing = true;
					picDownLoadUrl = hotSalePriority.pic_url;
					lblTitle.text = GameMessage.GetLang(hotSalePriority.key);
					ShowNotice();
					break;
				}
			}
		}
	}

	void TurnToActivity()
	{
		ActivityWindow.instance.SetCurrentTab(actNoticeWindowShowType);
		DefaultOpen.OnOpenActivities();
	}

	void TurnToMeticShop()
	{
		DefaultOpen.OpenMarketShopWindow();
	}

	public void RefreshTimer()
	{
		lblTime.text = TimeUtil.GetActivityTime(time);
	}

	/// <summary>
	/// The window opens first and the picture is filled in asynchronously afterwards.
	/// </summary>
	void ShowNotice()
	{
		DoOpen();
		// Replacing ann gives an empty image list, so the picture is parsed from picDownLoadUrl
		// and downloaded again on every call.
		ann = new ActNoticeMessage();
		if (ann.imgAnnList.Count != 0)
		{
			Texture imgFromRes = ann.imgAnnList[0].tex;
			if (imgFromRes != null)
			{
				uiTexPic.mainTexture = imgFromRes;
			}
		}
		else
		{
			ann.Init(picDownLoadUrl);
			// When the markup has no [img] section there is nothing to load, and the picture keeps
			// whatever texture it already had.
			if (ann.imgAnnList.Count == 0)
			{
				return;
			}
			uiWindow.StartCoroutine(ann.Co_LoadImg(ann.imgAnnList[0].url, delegate(Texture txt2D)
			{
				if (txt2D != null)
				{
					uiTexPic.mainTexture = txt2D;
					// The texture is also stored on the entry, so later reads of imgAnnList[0].tex
					// can reuse it.
					ann.imgAnnList[0].tex = txt2D;
				}
			}));
		}
	}
}
