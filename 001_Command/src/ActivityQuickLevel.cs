/*
 * Shows the sprint-level activity page: its title and description, the current gift's reward
 * items, a ranking list, and the player's own team level and rank, all read from ActivityMgr and
 * PlayerInforMgr. OnInitUIControlLogic looks up the widgets once and wires the fetch button.
 * OnPreOpen registers four handlers for protocol group 12 and then requests the rank list, and
 * OnPreClose removes the same four. Each handler except the fetch reply calls Refresh. Refresh
 * rebuilds both lists from pooled rows keyed by position, so a row is created only when a list
 * grows past its largest earlier size.
 */
using UnityEngine;
using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

public class ActivityQuickLevel : ActivitySubWindow
{
    private UILabel titleLabel;
    private UILabel atyDescLabel;
    private GameObject rwdPrefab;

    public UIPanel rankPanel;
    private UITable rankTable;
    private GameObject rankPrefab;

    private UILabel playerLevelLabel;
    private UILabel playerRankLabel;

    private UIButton getRwdButton;

    /// <summary>
    /// Pooled reward rows keyed by position 0, 1, 2 and so on; keys are only ever added at the end,
    /// so a missing key always equals the current Count.
    /// </summary>
    private Dictionary<int, TableRwdItem> rwdDict = new Dictionary<int, TableRwdItem>();
    /// <summary>
    /// Pooled rank rows, keyed by position under the same rule as rwdDict.
    /// </summary>
    private Dictionary<int, TableRankItem> rankDict = new Dictionary<int, TableRankItem>();

	/// <summary>
	/// 初始化ui控制逻辑
	/// </summary>
	protected override void OnInitUIControlLogic()
    { 
		base.OnInitUIControlLogic();

        titleLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Title"); 
        atyDescLabel = uiPrefab.GetChildControl<UILabel>("Container_Bg/Lbl_Tip1");

        rewardTable = uiPrefab.GetChildControl<UITable>("UISv_Reward/Panel/UIGrid");
        rwdPrefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UI("Prefab_Reward", false, true);

        rewardPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Reward/Panel");
        rankPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Rank/Panel");
        rankTable = uiPrefab.GetChildControl<UITable>("UISv_Rank/Panel/UIGrid");
        // The rank row template is a child inside the scroll view, and each row in the list is
        // cloned from it.
        rankPrefab = uiPrefab.GetChildControl<Transform>("UISv_Rank/Prefab_RankTemp").gameObject;

        playerLevelLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Level");
        playerRankLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Rank");

        getRwdButton = uiPrefab.GetChildControl<UIButton>("Btn_Green");
        // The status is checked again inside the click, so the fetch request with the current
        // awardID goes out only when the gift is fetchable; Refresh also disables the button in
        // every other state.
        EventDelegate.Set(getRwdButton.onClick, delegate()
        {
            if(PluginSingleton<ActivityMgr>.Instance.sprintLvReward.status ==(int)ProtoEnum.Reward_Status.RS_CANFETCH)
                PluginSingleton<ActivityMgr>.Instance.Send_FetchQuickenLevelUpGift(PluginSingleton<ActivityMgr>.Instance.sprintLvReward.awardID);
        });

        subUIPanels.Add(rankPanel);
        subUIPanels.Add(rewardPanel);
	}
	/// <summary>
	/// 打开窗口前
	/// </summary>
	protected override void OnPreOpen()
    {
		base.OnPreOpen();
         
        // These handlers are registered before the rank list request below, so there is a handler
        // in place when the reply comes back. The ids and methods must match the UnregisterHandler
        // calls in OnPreClose.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 18, OnQuickenLevelUpGiftPanel);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 19, OnFetchQuickenLevelUpGift);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 20, OnUpdateQuickenLevelUpGift);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 21, OnQuickenLevelUpRankList);

        PluginSingleton<ActivityMgr>.Instance.Send_QuickenLevelUpRankList();
	}

	/// <summary>
	/// 关闭前
	/// </summary>
	protected override void OnPreClose() 
	{
		base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 18, OnQuickenLevelUpGiftPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 19, OnFetchQuickenLevelUpGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 20, OnUpdateQuickenLevelUpGift);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 21, OnQuickenLevelUpRankList);
	}


    /// <summary>
    /// Redraws everything from manager state and can run any number of times, because rows are
    /// reused rather than added again.
    /// </summary>
    protected override void Refresh()
    {
        // An empty title leaves the label's previous text in place.
        if (!string.IsNullOrEmpty(PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.title))
        {
            titleLabel.text = GameMessage.GetLang(PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.title);
        }

        // Format slot {0} receives rankLimit and slot {1} receives tlvLimit, in that order.
        atyDescLabel.text = string.Format(GameMessage.GetLang("SprintLevel_ActivityDesc"),
            PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.rankLimit,
            PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.tlvLimit);

        getRwdButton.isEnabled = PluginSingleton<ActivityMgr>.Instance.sprintLvReward.status == (int)ProtoEnum.Reward_Status.RS_CANFETCH;

        // Item ids that have no RefUniformItem entry are dropped, so there can be fewer rows than
        // itemList.Count.
        List<RewardStruct> rwds = new List<RewardStruct>();
        for (int i = 0; i < PluginSingleton<ActivityMgr>.Instance.sprintLvReward.itemList.Count; i++)
        {
            UniformItem.data data = PluginSingleton<ActivityMgr>.Instance.sprintLvReward.itemList[i];
            RefUniformItem refItem = RefUniformItem.GetRef(data.itemID);
            if (refItem!=null)
            {
                RewardStruct reward = new RewardStruct(refItem, data.count);
                rwds.Add(reward);
            }
        }


        // Example: with 5 pooled rows and 3 rewards, all 5 rows are hidden, rows 0 to 2 are
        // re-initialised and shown, and rows 3 and 4 stay hidden.
        foreach (var item in rwdDict.Values)
        {
            item.SetActive(false);
        }

        int index = 0;
        foreach (var item in rwds)
        {
            TableRwdItem table = null;
            // On a miss, index equals rwdDict.Count, so the new row is built, filled and stored
            // under that same key.
            if (!rwdDict.TryGetValue(index, out table))
            {
                GameObject rwdGO = NGUITools.AddChild(rewardTable.gameObject, rwdPrefab);
                table = new TableRwdItem(rwdGO);
                table.Init(item);
                rwdDict.Add(rwdDict.Count, table);
            }
            else
            {
                table.Init(item);
            }
            table.SetActive(true);
            ++index;
        }

        // Asks the NGUI table to lay out its children again now that rows have been shown, hidden
        // or added.
        rewardTable.repositionNow = true;

        // Copies each ActivityMgr rank entry into a local SprintLvRankData, so the rows hold
        // copies and not the manager's list items.
        List<SprintLvRankData> ranks = new List<SprintLvRankData>();
        for (int i = 0; i < PluginSingleton<ActivityMgr>.Instance.sprintLvRankList.Count; i++)
        {
            SprintLvRankData data = new SprintLvRankData();
            data.cid = PluginSingleton<ActivityMgr>.Instance.sprintLvRankList[i].cid;
            data.icon = PluginSingleton<ActivityMgr>.Instance.sprintLvRankList[i].icon;
            data.name = PluginSingleton<ActivityMgr>.Instance.sprintLvRankList[i].name;
            data.rank = PluginSingleton<ActivityMgr>.Instance.sprintLvRankList[i].rank;
            data.teamLv = PluginSingleton<ActivityMgr>.Instance.sprintLvRankList[i].teamLv;
            ranks.Add(data);
        }

        // Same pooling as the reward rows: all are hidden first, so when the list shrinks the old
        // rows past its end stay hidden.
        foreach (var item in rankDict.Values)
        {
            item.SetActive(false);
        }

        index = 0;
        foreach (var item in ranks)
        {
            TableRankItem table = null;
            // Hits and misses follow the same rule as the reward rows above.
            if (!rankDict.TryGetValue(index, out table))
            {
                GameObject rwdGO = NGUITools.AddChild(rankTable.gameObject, rankPrefab);
                table = new TableRankItem(rwdGO);
                table.Init(item);
                rankDict.Add(rankDict.Count, table);
            }
            else
            {
                table.Init(item);
            }
            table.SetActive(true);
            ++index;
        }

        rankTable.repositionNow = true;

        // The player's own level and rank come from PlayerInforMgr and playerSprintLvCurRank, not
        // from the rank list.
        SetLevelLabel(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel);
        SetRankLabel(PluginSingleton<ActivityMgr>.Instance.playerSprintLvCurRank);
    }

    /// <summary>
    /// The text is the level in both branches and only the colour changes: with tlvLimit 30, level
    /// 30 or 45 shows green and level 29 shows white.
    /// </summary>
    void SetLevelLabel(int _lv)
    {
        var refLv = PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.tlvLimit;
        if (_lv >= refLv)
        {
            playerLevelLabel.text = _lv.ToString();
            playerLevelLabel.color = Color.green;
        }
        else
        {
            playerLevelLabel.text = _lv.ToString();
            playerLevelLabel.color = Color.white;
        }
    }

    /// <summary>
    /// A rank counts as listed only when it lies between 1 and rankLimit. With rankLimit 50, rank
    /// 12 shows the in-rank text with 12 in green, while rank 0 or 51 shows the out-rank text
    /// filled with 50 in white.
    /// </summary>
    void SetRankLabel(int _rank)
    {
        var refLv = PluginSingleton<ActivityMgr>.Instance.sprintLvInfo.rankLimit;
        if (_rank <= refLv && _rank > 0)
        {
            playerRankLabel.text = string.Format(GameMessage.GetLang("SprintLevel_InRank"), _rank);
            playerRankLabel.color = Color.green;
        }
        else
        {
            playerRankLabel.text = string.Format(GameMessage.GetLang("SprintLevel_OutRank"), refLv);
            playerRankLabel.color = Color.white;
        }
    }

    void OnQuickenLevelUpGiftPanel(NetworkPacket _msg)
    {
        Refresh();
    }

    /// <summary>
    /// Shows only a success or failure notice and does not call Refresh itself.
    /// </summary>
    void OnFetchQuickenLevelUpGift(NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_FetchQuickenLevelUpGift.data>();
        if (data.ret == ProtoEnum.GeneralErrorResult.Success)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("SprintLevel_GetRwdSuccess"), MessageWindowType.MessageWindowType_ERR);
        }
        else
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("SprintLevel_GetRwdFail"), MessageWindowType.MessageWindowType_ERR);
        }
    }

    void OnUpdateQuickenLevelUpGift(NetworkPacket _msg)
    {
        Refresh();
    }

    void OnQuickenLevelUpRankList(NetworkPacket _msg)
    {
        Refresh();
    }



    /// <summary>
    /// Wraps one spawned reward row. The constructor sets up an ItemGroup on the row with item tips
    /// anchored to the right, and Init only changes which reward is shown.
    /// </summary>
    class TableRwdItem
    {
        protected GameObject parentGO;

        ItemGroup itemGroup;

        public TableRwdItem(GameObject _parent)
        {
            parentGO = _parent;
            itemGroup = new ItemGroup();
            itemGroup.InitGroup(_parent);
            itemGroup.UseItemTips(UIWidget.Pivot.Right);
        }

        public void Init(RewardStruct _value)
        {
            itemGroup.SetGroupValue(_value);
        }

        public void SetActive(bool _value)
        {
            parentGO.SetActive(_value);
        }
    }

    /// <summary>
    /// A plain copy of one rank entry, detached from ActivityMgr's list.
    /// </summary>
    class SprintLvRankData
    {
        public long cid;
        public int icon;
        public string name;
        public int rank;
        public int teamLv;
    }

    /// <summary>
    /// Wraps one spawned rank row. The constructor finds the child widgets once, and Init is called
    /// again with new data whenever the row is reused.
    /// </summary>
    class TableRankItem
    {
        protected GameObject parentGO;

        UILabel rankNumLabel;
        UISprite rankImageSprite; 
        UIEventTrigger buttonPortrait;
        UISprite headSprite;
        UILabel nameLabel;
        UILabel lvLabel;
        UISprite sptSignMe;

        SprintLvRankData info;

        /// <summary>
        /// Rebuilt from the row's data on each Init and passed to ChatInfoWindow when the portrait
        /// is clicked.
        /// </summary>
        ArenaInfo playerInfo;

        public TableRankItem(GameObject _parent)
        {
            parentGO = _parent;
            rankNumLabel = _parent.GetChildControl<UILabel>("Lbl_Rank");
            rankImageSprite = _parent.GetChildControl<UISprite>("Lbl_Rank/Spt_Rank");
            headSprite = _parent.GetChildControl<UISprite>("Btn_OppoHeadPicture");
            buttonPortrait = _parent.GetChildControl<Transform>("Btn_OppoHeadPicture").gameObject.AddMissingComponent<UIEventTrigger>();
            nameLabel = _parent.GetChildControl<UILabel>("Lbl_Name");
            lvLabel = _parent.GetChildControl<UILabel>("Lbl_Level");
            sptSignMe = _parent.GetChildControl<UISprite>("Spt_SignMe");
        }

        public void Init(SprintLvRankData _info)
        {
            info = _info;

            playerInfo = new ArenaInfo();
            playerInfo.SetData(info.cid, info.name, string.Empty, info.teamLv, 0, info.icon);
  
            // Ranks up to 3 leave the number label empty and show a sprite taken from
            // ArenaMgr.ArenaRankIcon, indexed directly by the rank number. Higher ranks get the
            // string built by ValueToString and the plain ArenaRankBg sprite.
            if (_info.rank <= 3)
            {
                rankNumLabel.text = string.Empty;
                RefIcon.SetSprite(rankImageSprite, ArenaMgr.ArenaRankIcon[_info.rank]);
            }
            else
            {
                rankNumLabel.text = ValueToString(_info.rank);
                RefIcon.SetSprite(rankImageSprite, "ArenaRankBg");
                
            }
            RefIcon.SetSprite(headSprite, _info.icon);
            nameLabel.text = _info.name;
            lvLabel.text = _info.teamLv.ToString();
            // sptSignMe may be absent from the prefab; when it is present, it is shown only on the
            // row whose cid is the player's own id.
            if (sptSignMe != null)
            {
                NGUITools.SetActive(sptSignMe.gameObject, _info.cid == PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id);
            }
            // Names the row by its rank, padded to at least nine digits: rank 7 gives "000000007"
            // and rank 42 gives "000000042".
            parentGO.name = string.Format("000000{0:000}", _info.rank);

            // EventDelegate.Set replaces the click list instead of adding to it, so
            // re-initialising a reused row does not stack handlers.
            EventDelegate.Set(buttonPortrait.onClick, ViewOpponentData);
        }

        private void ViewOpponentData()
        {
            // Nothing opens for a row that has never been initialised.
            if (info==null)
            {
                return;
            }
            BaseWindowWrapper<ChatInfoWindow>.instance.Open(playerInfo);
        }

        /// <summary>
        /// 把数值转换成显示文本sprite名称
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        private string ValueToString(int _value)
        {
            // Prefixes each decimal digit with "ArenaRank": 12 gives "ArenaRank1ArenaRank2", and
            // 105 gives "ArenaRank1ArenaRank0ArenaRank5".
            string result = string.Empty;
            string sPlus = "ArenaRank";
            string sValue = _value.ToString();
            int length = sValue.Length;

            for (int i = 0; i < length; i++)
            {
                string str = sPlus + sValue[i];
                result += str;
            }
            return result;
        }


        public void SetActive(bool _value)
        {
            parentGO.SetActive(_value);
        }
    }
}
