/*
 * Lists the mines of one type and difficulty so the player can sweep one or fight for it.
 * OpenWindow stores the type and the elite flag and then opens the window. On pre-open the window
 * loads and sorts the matching mines and asks the guild manager for their info by ID. The reply
 * handler redraws the title, the held-mine count and up to three detail groups. A sweep reply
 * redraws the window and, on success, plays an effect before showing the rewards. All handlers are
 * registered on pre-open and removed on pre-close, so they fire only while the window is open.
 */
using c2g;
using UnityEngine;
using System.Collections.Generic;

public class TDSelectDiffcultWindow : BaseWindowWrapper<TDSelectDiffcultWindow>
{
    GameObject sweepRusultEffectGo;

    UILabelEx lblTitle;
    UILabelEx lblNowStatus;

    MineType type;
    /// <summary>
    /// Static, so the nested MineDetailGroup can read it to show its elite marker; OpenWindow sets
    /// it before each open.
    /// </summary>
    static bool isElit;

    string resultEffectName = "UI_Completesweep";

    /// <summary>
    /// Filled with three groups in OnInitUIControlLogic, so mines past the third in the sorted list
    /// get no row.
    /// </summary>
    List<MineDetailGroup> detailGroupList = new List<MineDetailGroup>();
    List<RefTDMine> minesList = new List<RefTDMine>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        // Clearing first keeps the list at three groups if initialization runs again.
        detailGroupList.Clear();

        UIButtonEx closeBtn = uiPrefab.GetChildControl<UIButtonEx>("Btn_Close");
        EventDelegate.Set(closeBtn.onClick, Close);

        lblTitle = uiPrefab.GetChildControl<UILabelEx>("Spt_Title/Lbl_Title");
        lblNowStatus = uiPrefab.GetChildControl<UILabelEx>("Lbl_Now");

        // The groups sit under children named "00", "01" and "02".
        for (int i = 0; i < 3; i++)
        {
            string groupPath = string.Format("0{0}", i);
            MineDetailGroup detailGroup = new MineDetailGroup();
            detailGroup.InitGroup(uiPrefab.GetChildControl<Transform>(groupPath).gameObject);
            detailGroupList.Add(detailGroup);
        }

        sweepRusultEffectGo = uiPrefab.GetChildControl<Transform>("SweepRusultEffct").gameObject;
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The mine-info reply drives every redraw, so nothing refreshes until it arrives.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 41, S1229_GuildTD_MineInfo, false);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(18, 40, S1228_GuildTD_SweepMine, false);
        WinMsg.RegisterMsg(WinMsgType.TDMineGoDefend, OnTDMineGoDefend);

        // Relies on type and isElit having been set by OpenWindow before Open.
        minesList = RefTDMine.GetRefTDMineList(type, isElit);
        minesList.Sort(RefTDMine.Sort);

        List<int> mineIds = new List<int>();
        foreach (RefTDMine mine in minesList)
        {
            mineIds.Add(mine.ID);
        }
        // The request carries every listed mine ID, and its reply triggers RefreshWindow.
        PluginSingleton<GuildTDMgr>.Instance.Send_C1229_GuildTD_MineInfo(mineIds);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 41, S1229_GuildTD_MineInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(18, 40, S1228_GuildTD_SweepMine);
        WinMsg.UnregisterMsg(WinMsgType.TDMineGoDefend, OnTDMineGoDefend);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    public void OpenWindow(MineType _type, bool _isElit)
    {
        type = _type;
        isElit = _isElit;
        Open();
    }

    private void RefreshWindow()
    {
        // mineCount is the number of mines the player already holds, compared with the VIP cap.
        RefVIP vip = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
        int mineCount = PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.Count;

        string titleKey = isElit ? "AdventureType_Elite" : "Normal";
        lblTitle.text = string.Format("{0}{1}", GameMessage.GetLang(titleKey), GameMessage.GetLang(type.ToString()));

        //已达上限时红色显示
        string countText = mineCount < vip.OpenMine_LimitNum
            ? mineCount.ToString()
            : string.Format("{0}{1}[-]", "[FF0000]", mineCount);
        // With a cap of 3 and 3 held mines the count becomes "[FF0000]3[-]", an NGUI colour tag
        // that draws it red; with 2 held it stays a plain "2".
        lblNowStatus.text = GameMessage.GetLang("MineOccupyStatus", countText, vip.OpenMine_LimitNum);

        // Mines and groups are paired by position; if there are fewer than three mines, the extra
        // groups keep their earlier content.
        for (int i = 0; i < minesList.Count && i < detailGroupList.Count; i++)
        {
            detailGroupList[i].SetGroupValue(minesList[i], false, i);
        }
    }

    //Message=====================================================================

    private void OnTDMineGoDefend(object[] objs)
    {
        // Raised when the player accepts the mine-limit prompt, so this window closes.
        Close();
    }

    private void S1229_GuildTD_MineInfo(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshWindow();
    }

    private void S1228_GuildTD_SweepMine(CrystalNetClient.NetworkPacket _msg)
    {
        // The redraw comes before the result check, so the count and sweep buttons update even
        // when the sweep failed.
        S_GuildTD_SweepMine.data data = _msg.GetPacketData<S_GuildTD_SweepMine.data>();
        RefreshWindow();

        if (data.result != core.ProtoEnum.GeneralErrorResult.Success)
            return;

        List<RewardStruct> itemList = RefReward.GetRewardList(data.prizeList);
        // The screen stays shaded while the 1.5-second effect plays; the finish callback removes
        // the shade and sends the reward list to be shown.
        UIEffectControl.Instance.ShadeNGUI(true);
        UIEffect effect = UINormalEffect.BeginEffect(this, resultEffectName, sweepRusultEffectGo, 0f, 1.5f, true);
        effect.ForceBringToFront(10);
        EventDelegate.Set(effect.OnFinished, () =>
        {
            UIEffectControl.Instance.ShadeNGUI(false);
            WinMsg.SendMsg(WinMsgType.ShowRewardItems, itemList);
        });
    }

    /// <summary>
    /// Holds one mine row's controls and the mine it shows; its buttons act on refMine, which
    /// SetGroupValue sets.
    /// </summary>
    public class MineDetailGroup : UIGroup
    {
        public UIGrid uiGrid;
        public UIButtonEx btnSweep;
        public UIButtonEx btnFight;
        public UILabelEx lblCostTime;
        public UILabelEx lblIncome;
        public UISprite sptType;
        public UILabelEx lblCostGold;
        public UILabelEx lblPower;
        public UITexture texMineType;
        public UISprite sptElit;

        RefTDMine refMine;

        public override void InitGroup(GameObject _parent)
        {
            base.InitGroup(_parent);

            uiGrid = _parent.GetChildControl<UIGrid>("BtnGrid");
            btnSweep = _parent.GetChildControl<UIButtonEx>("BtnGrid/Btn_Sweep");
            btnFight = _parent.GetChildControl<UIButtonEx>("BtnGrid/Btn_Start");
            lblIncome = _parent.GetChildControl<UILabelEx>("Lbl_Num");
            sptType = _parent.GetChildControl<UISprite>("Lbl_Num/Spt_NewName");
            lblCostTime = _parent.GetChildControl<UILabelEx>("Lbl_Time");
            lblCostGold = _parent.GetChildControl<UILabelEx>("Lbl_Consume");
            lblPower = _parent.GetChildControl<UILabelEx>("Lbl_Dps");
            sptElit = _parent.GetChildControl<UISprite>("Bg/Spt_NewName");
            texMineType = _parent.GetChildControl<UITexture>("Bg");
            // The background stays empty until SetGroupValue loads the mine's material.
            texMineType.mainTexture = null;
        }

        public void SetGroupValue(RefTDMine _mine, bool _canSweep, int _idx)
        {
            if (_mine == null)
                return;

            refMine = _mine;

            // The sweep button shows only when the guild manager reports this mine can be swept;
            // the grid repositions so the remaining buttons close the gap.
            btnSweep.gameObject.SetActive(PluginSingleton<GuildTDMgr>.Instance.CheckTDMineCanSweep(_mine.ID));
            uiGrid.repositionNow = true;

            // Integer division drops partial hours: 7200 seconds gives 2, and 5400 gives 1.
            int hours = _mine.Time / 3600;
            lblIncome.text = _mine.OutputNumber.ToString();
            lblCostTime.text = GameMessage.GetLang("TDMineNeedTime", hours);
            // The same cost is shown on every row, and CheckSearchNewMine checks gold against it.
            lblCostGold.text = PluginSingleton<GuildTDMgr>.Instance.CalculateSearchCostPrice().ToString();
            lblPower.text = GameMessage.GetLang("TDMineNeedDPS", _mine.Power);
            sptElit.gameObject.SetActive(isElit);

            string matName = string.Empty;
            // Each type sets its income icon and a material key part; the row index completes the
            // key, so Coal at index 0 gives "TD_Stone_01".
            switch (_mine.Type)
            {
                case MineType.Coal:
                    RefIcon.SetSprite(sptType, RefUniformItem.GetItemIconID(PrizeType.Item, 100));
                    matName = "Stone";
                    break;
                case MineType.Crystal:
                    RefIcon.SetSprite(sptType, RefUniformItem.GetItemIconID(PrizeType.PRIZE_DUST, 0));
                    matName = "Dust";
                    break;
                case MineType.MineType_Gold:
                    RefIcon.SetSprite(sptType, RefUniformItem.GetItemIconID(PrizeType.Gold, 0));
                    matName = "Gold";
                    break;
            }

            matName = string.Format("TD_{0}_0{1}", matName, _idx + 1);
            if (matName != string.Empty)
            {
                // The key is looked up in the general config for an asset name, and ".mat" is
                // appended; if the material fails to load, the background keeps its previous
                // texture.
                matName = RefGeneral.GetStringValue(matName, string.Empty) + ".mat";
                Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(matName);
                if (null != mat)
                    texMineType.mainTexture = mat.mainTexture;
            }

            // Set replaces any earlier handler, so repeated refreshes don't stack click calls.
            EventDelegate.Set(btnSweep.onClick, OnBtnSweepClick);
            EventDelegate.Set(btnFight.onClick, OnBtnFightClick);
        }

        void OnBtnSweepClick()
        {
            // A click before any SetGroupValue call does nothing.
            if (refMine == null)
                return;
            if (!CheckSearchNewMine())
                return;

            PluginSingleton<GuildTDMgr>.Instance.Send_C1228_GuildTD_SweepMine(refMine.ID);
        }

        void OnBtnFightClick()
        {
            if (refMine == null)
                return;
            if (!CheckSearchNewMine())
                return;

            // Fight opens the team window with this mine and the manager's temporary team data.
            BaseWindowWrapper<TDTeamWindow>.instance.OpenWindow(refMine, PluginSingleton<GuildTDMgr>.Instance.teamDatas_Temp);
        }

        //检测是否可以占领新矿
        bool CheckSearchNewMine()
        {
            // Decides whether the player may take another mine, first by count and then by gold.
            RefVIP vip = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel;
            int mineCount = PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.Count;

            // The player is blocked at the VIP cap or at five mines, whichever is lower; a cap of
            // 8 with 5 mines held still blocks.
            if (mineCount >= vip.OpenMine_LimitNum || mineCount >= 5)
            {
                // OK sends TDMineGoDefend, which closes this window and the type-select window,
                // since both listen for it.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("MineReachMaxTip"), GameMessage.GetLang("Cancel"),
                    GameMessage.GetLang("OK"), UnityEngineExtends.DoNothing,
                    () => { WinMsg.SendMsg(WinMsgType.TDMineGoDefend); });
                return false;
            }

            int cost = PluginSingleton<GuildTDMgr>.Instance.CalculateSearchCostPrice();
            // The check passes only if the player has the search cost in gold.
            return PluginSingleton<PlayerInforMgr>.Instance.CheckCurrency(PrizeType.Gold, cost);
        }
    }
}
