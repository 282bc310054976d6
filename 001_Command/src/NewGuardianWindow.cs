/*
 * Drives a window that lists the player's guardians and guardian chips, shows the selected entry's
 * stats, and hosts train, tame, growth and chip sub-panels. OnInitUIControlLogic binds the
 * controls and builds the four proxies. OnPreOpen and OnPreClose add and remove matching network
 * and window-message handlers around each showing. RefreshGuardianInfo is the main refresh path:
 * it puts the guardian picked by sid into GuardianMgr.curGuardianInfo, rebuilds the list, then
 * updates the proxies, stat labels and tab badges. List rows are pooled GuardianGroup objects
 * whose GameObject names set their order in the alphabetically sorted grid, and whose clicks push
 * the selection back through the window singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using BaseCardInfo = CardInfo;

public class GuardianWindow : BaseWindowWrapper<GuardianWindow>
{
    private UIButton btnRule;
    private UILabelEx guardianName;
    private UILabelEx guardianGrade;
    private UITexture avatar;
    private GameObject effectGo;
    private UIButton changeName;
    private UILabelEx hpValue;
    private UILabelEx atkValue;
    private UILabelEx defValue;
    private UILabelEx damagePer;
    private UILabelEx defensePer;
    private UILabelEx lblGuardianBattleDes;

    private UIToggle trainToggle;
    private UIToggle domesticationToggle;
    private UIToggle growUpToggle;

    private UIToggle tgGuaridan;
    private UIToggle tgGuaridanRune;

    /// <summary>
    /// Public so that GuardianGroup rows can reach the proxies through the window's singleton
    /// instance on click.
    /// </summary>
    public GuardianTrainProxy trainProxy;
    public GuardianDomesticationProxy domesticationProxy;
    public GuardianGrowUpProxy growUpProxy;
    public GuardianChipProxy chipProxy;

    private UIPanel panelGuardian;
    private UIGrid tableGuardian;
    private UIScrollView scrollViewGuardian;
    private GameObject guardianPrefab;
    /// <summary>
    /// Pool of list rows reused across refreshes; row i shows entry i of the last list passed to
    /// OnSetListValue, and rows beyond that list are hidden, not destroyed.
    /// </summary>
    private List<GuardianGroup> GroupList = new List<GuardianGroup>();
    /// <summary>
    /// Selection marker; it is re-parented under the chosen row so it moves with that row when the
    /// grid repositions.
    /// </summary>
    public GameObject selectObject;

    private UIButton btnBattle, btnUnder;
    private UIButton btnClose;

    private UILabel lblChipTag, lblCardTag;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        btnRule = uiPrefab.GetChildControl<UIButton>("Btn_Rule");
        EventDelegate.Add(btnRule.onClick, delegate
        {
            BaseWindowWrapper<RuleWindow>.instance.OpenWindow(RuleType.TuToRule);
        });

        guardianName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Name");
        guardianGrade = uiPrefab.GetChildControl<UILabelEx>("Module_Guardian/Basis/Lbl_Lv");
        avatar = uiPrefab.GetChildControl<UITexture>("Spt_BossAvater");

        // Holds the guardian's UI effect; it is stopped before each new effect starts and again
        // when the window closes.
        effectGo = uiPrefab.GetChildControl<Transform>("Prefab_Bg/Contain_Bg/Texture_Bg").gameObject;

        changeName = uiPrefab.GetChildControl<UIButton>("Module_Guardian/Basis/Btn_ChangeName");
        EventDelegate.Add(changeName.onClick, delegate
        {
            BaseWindowWrapper<UpgradeGuardianNameWindow>.instance.OnSetPetAndOpen(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo);
        });

        hpValue = uiPrefab.GetChildControl<UILabelEx>("Effect/Lbl_Hp");
        atkValue = uiPrefab.GetChildControl<UILabelEx>("Effect/Lbl_Atk");
        defValue = uiPrefab.GetChildControl<UILabelEx>("Effect/Lbl_Def"); 
        damagePer = uiPrefab.GetChildControl<UILabelEx>("Effect/Lbl_Damage");
        defensePer = uiPrefab.GetChildControl<UILabelEx>("Effect/Lbl_Reduce");
        lblGuardianBattleDes = uiPrefab.GetChildControl<UILabelEx>("Module_Guardian/Basis/Lbl_2");

        trainProxy = new GuardianTrainProxy();
        trainProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Module_Guardian/Train").gameObject, this);
        domesticationProxy = new GuardianDomesticationProxy();
        domesticationProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Module_Guardian/Tame").gameObject, this);
        growUpProxy = new GuardianGrowUpProxy();
        growUpProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Module_Guardian/Growth").gameObject, this);
        chipProxy = new GuardianChipProxy();
        chipProxy.OnInitUI(uiPrefab.GetChildControl<Transform>("Module_Chip").gameObject, this);

        trainToggle = uiPrefab.GetChildControl<UIToggle>("Module_Guardian/Basis/Toggle/Tge_Train");
        domesticationToggle = uiPrefab.GetChildControl<UIToggle>("Module_Guardian/Basis/Toggle/Tge_Team");
        growUpToggle = uiPrefab.GetChildControl<UIToggle>("Module_Guardian/Basis/Toggle/Tge_Rebirth");

        tgGuaridan = uiPrefab.GetChildControl<UIToggle>("Tge_Guardian");
        tgGuaridanRune = uiPrefab.GetChildControl<UIToggle>("Tge_Chip");

        // onChange also fires when a toggle turns off, so each handler acts only for the toggle
        // being turned on, and a tab switch runs exactly one branch.
        EventDelegate.Set(tgGuaridan.onChange, () =>
        {
            if (tgGuaridan.value)
            {
                uiPrefab.GetChildControl<Transform>("Module_Guardian").gameObject.SetActive(true);
                uiPrefab.GetChildControl<Transform>("Module_Chip").gameObject.SetActive(false);
                // A null argument refreshes with sid 0, i.e. whatever GetGuardianInfoBySid(0)
                // returns.
                RefreshGuardianInfo(null);
            }
        });
        EventDelegate.Set(tgGuaridanRune.onChange, () =>
        {
            if (tgGuaridanRune.value)
            {
                uiPrefab.GetChildControl<Transform>("Module_Guardian").gameObject.SetActive(false);
                uiPrefab.GetChildControl<Transform>("Module_Chip").gameObject.SetActive(true);
                RefreshGuardianRuneInfo();
            }
        });

        panelGuardian = uiPrefab.GetChildControl<UIPanel>("UISv_Type/Panel");
        tableGuardian = uiPrefab.GetChildControl<UIGrid>("UISv_Type/Panel/UIGrid");
        scrollViewGuardian = uiPrefab.GetChildControl<UIScrollView>("UISv_Type/Panel");
        guardianPrefab = uiPrefab.GetChildControl<Transform>("UISv_Type/Prefab_Guardian").gameObject;
        // The grid orders rows by GameObject name, which SetGroupValue sets on each refresh.
        tableGuardian.sorting = UIGrid.Sorting.Alphabetic;
        subUIPanels.Add(panelGuardian);
        selectObject = uiPrefab.GetChildControl<Transform>("UISv_Type/Panel/Spt_Select").gameObject;

        btnBattle = uiPrefab.GetChildControl<UIButton>("Module_Guardian/Basis/Btn_On");
        btnUnder = uiPrefab.GetChildControl<UIButton>("Module_Guardian/Basis/Btn_Under");

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");

        lblChipTag = uiPrefab.GetChildControl<UILabel>("Tge_Chip/Lbl_Tag");
        lblCardTag = uiPrefab.GetChildControl<UILabel>("Tge_Guardian/Lbl_Tag");

        EventDelegate.Set(btnBattle.onClick, new EventDelegate.Callback(OnBattle));
        EventDelegate.Set(btnUnder.onClick, new EventDelegate.Callback(OnUnder));
        EventDelegate.Set(btnClose.onClick, () => { OnReturn(); });
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Every registration here has a matching removal in OnPreClose; keep the two lists in step
        // when adding a handler.
        WinMsg.RegisterMsg(WinMsgType.DailyRefresh, OnDailyRefreshEvent);
        // Protocol pairs (17,161), (17,163) and (17,164) route the upgrade, rename and synthesis
        // replies; UpgradeGuardianNameWindow also registers (17,163), so a rename reply reaches
        // both windows while both are open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 161, OnUpgradeGuardian);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 163, OnChangeGuardianName);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 164, S11a4_SynthesisPet);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        // UpdataGuardianInfo messages call RefreshGuardianInfo with their object array, whose
        // first element is read as a boxed long sid.
        WinMsg.RegisterMsg(WinMsgType.UpdataGuardianInfo, RefreshGuardianInfo);
    }

    protected override void OnOpen()
    {
        base.OnOpen();

        // While guide 84 is unfinished, the rename dialog opens on the first guardian in
        // guardianList; that dialog marks the guide finished when it closes.
        if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(84))
        {
            BaseWindowWrapper<UpgradeGuardianNameWindow>.instance.OnSetPetAndOpen(PluginSingleton<GuardianMgr>.Instance.guardianSystem.guardianList[0]);
        }

        // Turning this tab on runs its onChange handler and shows the guardian module;
        // RefreshGuardianInfo below runs the full update whether or not that handler fired.
        tgGuaridan.value = true;

        trainToggle.value = true;

        RefreshGuardianInfo(null);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        WinMsg.UnregisterMsg(WinMsgType.DailyRefresh, OnDailyRefreshEvent);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 161, OnUpgradeGuardian);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 163, OnChangeGuardianName);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 164, S11a4_SynthesisPet);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        WinMsg.UnregisterMsg(WinMsgType.UpdataGuardianInfo, RefreshGuardianInfo);

    }

    protected override void OnClose()
    {
        base.OnClose();

        UIWidgetEffect.StopEffect(effectGo);
    }

    /// <summary>
    /// The sid is passed through, so the selection marker is placed automatically only when sid is
    /// 0.
    /// </summary>
    private void OnRefreshGuardianList(long _sid)
    {
        List<GuardianInfo> guardians = PluginSingleton<GuardianMgr>.Instance.guardianSystem.guardianList;
        OnSetListValue(guardians, _sid);
    }

    private void OnRefreshGuardianChipList()
    {
        // Uses the default sid of 0, so the marker is always placed automatically on the chip
        // list.
        List<GuardianInfo> guardians = PluginSingleton<GuardianMgr>.Instance.GetGuardianChipList();
        OnSetListValue(guardians);
    }

    private void RefreshGuardianRuneInfo()
    {
        // With no chips, the alert is shown and the tabs flip back; turning tgGuaridan on runs its
        // handler, which re-shows the guardian module and refreshes it.
        if (PluginSingleton<GuardianMgr>.Instance.guardianChipList.Count == 0)
        {
            GameMessage.ShowSystemNotice("notGuardianChip", MessageWindowType.ALERT);
            tgGuaridan.value = true;
            tgGuaridanRune.value = false;
            return;
        }

        OnRefreshGuardianChipList();
        // The first chip-list entry is shown both in the shared info area and in the chip proxy.
        RefreshGuardianMsg(PluginSingleton<GuardianMgr>.Instance.GetGuardianChipList()[0]);
        chipProxy.RefreshValue(PluginSingleton<GuardianMgr>.Instance.GetGuardianChipList()[0]);
    }

    private void RefreshGuardianInfo(object[] _objs)
    {
        // The unboxing cast needs a boxed long exactly; a boxed int in _objs[0] throws
        // InvalidCastException.
        long sid = 0;
        if (_objs != null)
        {
            sid = (long)_objs[0];
        }
        // 刷新神装信息
		GuardianInfo guardianInfo = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo = PluginSingleton<GuardianMgr>.Instance.GetGuardianInfoBySid(sid);

        // 刷新神装列表
        OnRefreshGuardianList(sid);

        //刷新训练神装阶级
        trainProxy.RefreshGuardianGrade();

        // The item and daily-refresh handlers are called with null here to reuse their proxy
        // updates as part of a full refresh.
        OnUpdateItem(null);

        RefreshGuardianLevel(guardianInfo.guardianLevel, guardianInfo.exp);

        OnDailyRefreshEvent(null);

        RefreshGuardianMsg(guardianInfo);

        RefreshRedTag();
    }

    /// <summary>
    /// 设置面板值
    /// </summary>
    private void OnSetListValue(List<GuardianInfo> list, long _sid = 0)
    {
        // Marker placement, only when _sid is 0: the marker moves to every entry that is in battle
        // (status 1), or has status 2 while no battle guardian exists, so the last such entry
        // wins. Entry 0 is the fallback because sign is still false there when it does not match.
        // For statuses [0, 1, 0] the marker ends on entry 1; for [0, 0] it stays on entry 0.
        bool sign = false;
        for (int i = 0; i < list.Count; i++)
        {
            // Grows the pool only when the list is longer than any list shown before; each new row
            // is instantiated from guardianPrefab under the grid.
            if (i >= GroupList.Count)
            {
                GuardianGroup gg = new GuardianGroup();
                GameObject obj = NGUITools.AddChild(tableGuardian.gameObject, guardianPrefab);
                gg.InitGroup(obj);
                GroupList.Add(gg);
            }
            GroupList[i].SetGroupValue(list[i]);
            GroupList[i].parent.SetActive(true);
            if (list[i].data != null && _sid == 0)
            {
                if (list[i].data.status == 1 || (list[i].data.status == 2 && PluginSingleton<GuardianMgr>.Instance.battleGuardianInfo == null))
                {
                    selectObject.transform.parent = GroupList[i].parent.transform;
                    selectObject.transform.position = GroupList[i].parent.transform.position;
                    sign = true;
                }

            }

            if (!sign && _sid == 0)
            {
                selectObject.transform.parent = GroupList[i].parent.transform;
                selectObject.transform.position = GroupList[i].parent.transform.position;
                sign = true;
            }
        }
        // Rows left over from a longer earlier list are hidden so they can be reused later.
        for (int i = list.Count; i < GroupList.Count; i++)
        {
            GroupList[i].parent.SetActive(false);
        }

        // Re-sorts the rows by their new names; the marker, being a child of a row, moves with it.
        tableGuardian.Reposition();
    }

    public void RefreshGuardianMsg(GuardianInfo guardianInfo)
    {
        // Entries without a level are skipped entirely, leaving the previous guardian's details on
        // screen.
        if (guardianInfo == null || guardianInfo.guardianLevel == null)
            return;

        if(guardianInfo.data != null)
        {
            // A guardian in battle (status 1) offers only the take-off button; any other status
            // offers only the battle button.
            if (guardianInfo.data.status == 1)
            {
                btnBattle.gameObject.SetActive(false);
                btnUnder.gameObject.SetActive(true);
            }
            else
            {
                btnBattle.gameObject.SetActive(true);
                btnUnder.gameObject.SetActive(false);
            }

            if(guardianInfo.data.cardId != 0)
            {
                // A non-zero cardId is looked up among the player's cards, and that card's
                // localized name is inserted into the status text.
                BaseCardInfo cardInfo = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(guardianInfo.data.cardId);

                string cardName = cardInfo.cardData.Name;

                lblGuardianBattleDes.text = GameMessage.GetLang("guardianBattleStatue", GameMessage.GetLang(cardName));


            }
            else
            {
                lblGuardianBattleDes.text = GameMessage.GetLang("guardianStatue");
            }
        }

        // The level name, display name, avatar texture from the model's material, and effect all
        // come from guardianInfo.guardian and guardianInfo.guardianLevel.
        guardianGrade.text = guardianInfo.guardianLevel.GetName();
        guardianName.text = guardianInfo.name;
        Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(guardianInfo.guardian.Model + ".mat");
        if (mat != null)
        {
            avatar.mainTexture = mat.mainTexture;
        }

        UIWidgetEffect.StopEffect(effectGo);
        UIWidgetEffect.BeginEffect(this,guardianInfo.guardian.Effect, effectGo, true);

        hpValue.text               = guardianInfo.GetFixedValue(BuffType.IN_MaxHP).ToString();

        atkValue.text             = guardianInfo.GetFixedValue(BuffType.IN_Damage).ToString();

        defValue.text             = guardianInfo.GetFixedValue(BuffType.IN_Armor).ToString();

        // Ratio values are stored in units of 1/10000, so dividing by 10000 and formatting with
        // "P2" turns 1250 into 0.125, shown as 12.50% under the current culture.
        damagePer.text = (guardianInfo.GetRatioValue(BuffType.BattleDamageReducePercent) / 10000f).ToString("P2");

        defensePer.text = (guardianInfo.GetRatioValue(BuffType.DamageReducePercent) / 10000f).ToString("P2");
    }

    public void RefreshGuardianLevel(RefGuardianLevel _level, int _exp)
    {
        trainProxy.RefreshGuardianLevel(_level, _exp);
    }

    private void OnUpdateItem(object[] _objs)
    {
        domesticationProxy.OnSetValue();
        growUpProxy.OnSetValue();
    }

    private void OnDailyRefreshEvent(object[] _objs)
    {
        trainProxy.OnDailyRefreshEvent();
    }

    private void RefreshRedTag()
    {
        // Tab badges: the chip tab shows one when a chip synthesis is ready, the card tab when a
        // guardian can be upgraded, as GuardianMgr reports.
        lblChipTag.gameObject.SetActive(PluginSingleton<GuardianMgr>.Instance.IsGuardianChipReadyCompand());
        lblCardTag.gameObject.SetActive(PluginSingleton<GuardianMgr>.Instance.IsGuardianCanUpDate());
    }

    private void OnUpgradeGuardian(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_UpgradeGuardian.data info = _msg.GetPacketData<c2g.S_UpgradeGuardian.data>();
        trainProxy.OnUpgradeGuardian(info);
    }

    private void OnChangeGuardianName(CrystalNetClient.NetworkPacket _msg)
    {
        // Reads the new name back from curGuardianInfo rather than from the reply packet.
        guardianName.text = PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.name;
    }

    private void S11a4_SynthesisPet(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_SynthesisPet.data info = _msg.GetPacketData<c2g.S_SynthesisPet.data>();
        // Only a successful synthesis switches back to the guardian tab and opens the compound
        // window for the chip proxy's rg; failures are ignored here.
        if(info.result == core.ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            tgGuaridan.value = true;
            BaseWindowWrapper<GuardianCompoundWindow>.instance.OnCompound(chipProxy.rg);
        }
    }

    #region click event
    private void OnBattle()
    {
        // With status 2, the card named by cardId is shown in a confirmation prompt, and the
        // battle request is sent only if the player confirms; cancelling does nothing.
        if(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.status == 2)
        {
            BaseCardInfo cardInfo = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.cardId);

            string cardName = cardInfo.cardData.Name;

            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("guardianInCard", GameMessage.GetLang(cardName)), new EventDelegate.Callback(delegate
            {
                PluginSingleton<GuardianMgr>.Instance.Send_C11a7_IntoBattle(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.sid);
            }), new EventDelegate.Callback(UnityEngineExtends.DoNothing), false);

            return;

        }
        // Any other status sends the battle request at once for the current guardian's sid.
        PluginSingleton<GuardianMgr>.Instance.Send_C11a7_IntoBattle(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.sid);
    }

    private void OnUnder()
    {
        PluginSingleton<GuardianMgr>.Instance.Send_C11a8_OutBattle(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.data.sid);
    }
    #endregion
}

/// <summary>
/// One pooled list row holding a card view for an owned guardian and a chip view for a chip entry;
/// only one of the two is active at a time.
/// </summary>
public class GuardianGroup : UIGroup
{
    private UILabel lblLv;

    private UILabel lblChipCount;

    public UISprite sptCardIcon;

    private UISprite sptCardQuality;

    private UISprite sptChipIcon;

    private UISprite sptChipQuality;

    private GameObject card;

    private GameObject chip;

    private UIEventTrigger cardClickEvent;

    private UIEventTrigger chipClickEvent;

    private GuardianInfo giData;

    private GameObject sptSign;

    private GameObject sptChipSign;

    private GameObject sptProtect;

    /// <summary>
    /// Adds UIEventTrigger components to the card and chip objects, so it must run once per
    /// instantiated row, as OnSetListValue does.
    /// </summary>
    public override void InitGroup(GameObject _parent)
    {
        parent = _parent;

        lblLv = _parent.GetChildControl<UILabel>("Prefab_OwnCard/Lbl_Lv");
        sptCardIcon = _parent.GetChildControl<UISprite>("Prefab_OwnCard/Spt_Portrait");
        sptCardQuality = _parent.GetChildControl<UISprite>("Prefab_OwnCard/Spt_Quality");
        card = _parent.GetChildControl<Transform>("Prefab_OwnCard").gameObject;


        lblChipCount = _parent.GetChildControl<UILabel>("Prefab_OwnCardChip/Lbl_Lv");
        sptChipIcon = _parent.GetChildControl<UISprite>("Prefab_OwnCardChip/Spt_Portrait");
        sptChipQuality = _parent.GetChildControl<UISprite>("Prefab_OwnCardChip/Spt_Quality");
        chip = _parent.GetChildControl<Transform>("Prefab_OwnCardChip").gameObject;


        sptSign = _parent.GetChildControl<Transform>("Prefab_OwnCard/Spt_Sign").gameObject;
        sptChipSign = _parent.GetChildControl<Transform>("Prefab_OwnCardChip/Spt_Sign").gameObject;

        sptProtect = _parent.GetChildControl<Transform>("Prefab_OwnCard/Spt_Protect").gameObject;


        cardClickEvent = card.AddComponent<UIEventTrigger>();
        chipClickEvent = chip.AddComponent<UIEventTrigger>();

        EventDelegate.Set(cardClickEvent.onClick, OnCardClick);
        EventDelegate.Set(chipClickEvent.onClick, OnChipClick);

	}

    public void SetGroupValue(GuardianInfo _data)
    {
        giData = _data;

        // A non-null data means an owned guardian shown as a card; null means a chip entry.
        if (_data.data != null)
        {
            card.SetActive(true);
            chip.SetActive(false);
            RefIcon.SetSprite(sptCardQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon((int)_data.guardian.Rating));
            RefIcon.SetSprite(sptCardIcon, _data.guardian.icon);
            lblLv.text = _data.guardianLevel.GetName();
            sptSign.SetActive(_data.data.status == 1);
            sptProtect.SetActive(_data.data.cardId != 0);
            // The name sets the sort rank: "a" for in battle, "b" for a guardian with a cardId,
            // "c" for the rest, followed by 100 minus the level, compared as text. For example,
            // level 12 gives "a88", which sorts ahead of level 5's "a95".
            parent.name = _data.data.cardId != 0 ? "b" + (100 - _data.data.level)  : "c" + (100 - _data.data.level);
            if (_data.data.status == 1)
            {
                parent.name = "a" + (100 - _data.data.level);
            }
        }
        else
        {
            card.SetActive(false);
            chip.SetActive(true);
            lblChipCount.text = PluginSingleton<GuardianMgr>.Instance.GetGuardianChip(_data.guardian.ID).count.ToString();
            RefIcon.SetSprite(sptChipQuality, PluginSingleton<GeneralDefine>.Instance.GetChipQualityIcon((int)_data.guardian.Rating));
            RefIcon.SetSprite(sptChipIcon, _data.guardian.icon);

            // A chip counts as ready when the owned count reaches the guardian's Fragment value;
            // e.g. 30 chips against a Fragment of 30 shows the sign.
            bool temp = PluginSingleton<GuardianMgr>.Instance.GetGuardianChip(_data.guardian.ID).count >= _data.guardian.Fragment;
            sptChipSign.SetActive(temp);
            // Ready chips take prefix "a" and the others "b", followed by 100 minus the rating, so
            // ready chips come first.
            parent.name = temp ? "a" + (100 - (int)_data.guardian.Rating) : "b" + (100 - (int)_data.guardian.Rating);
        }
    }

    private void OnCardClick()
    {
        OnSetSelectObjPosition();
        // A card click makes this row the current guardian before the proxies refresh, so they
        // read the new selection.
        PluginSingleton<GuardianMgr>.Instance.curGuardianInfo = giData;
        BaseWindowWrapper<GuardianWindow>.instance.domesticationProxy.OnSetValue();
        BaseWindowWrapper<GuardianWindow>.instance.growUpProxy.OnSetValue();
        BaseWindowWrapper<GuardianWindow>.instance.trainProxy.OnSetValue();
        BaseWindowWrapper<GuardianWindow>.instance.RefreshGuardianMsg(giData);
    }

    private void OnChipClick()
    {
        // A chip click leaves curGuardianInfo unchanged and refreshes only the chip proxy and the
        // shared info area.
        OnSetSelectObjPosition();
        BaseWindowWrapper<GuardianWindow>.instance.chipProxy.RefreshValue(giData);
        BaseWindowWrapper<GuardianWindow>.instance.RefreshGuardianMsg(giData);
    }

    private void OnSetSelectObjPosition()
    {
        // Re-parents the window's shared marker under this row and moves it onto the row's
        // position.
        BaseWindowWrapper<GuardianWindow>.instance.selectObject.transform.parent = parent.transform;
        BaseWindowWrapper<GuardianWindow>.instance.selectObject.transform.position = parent.transform.position;
    }

}
