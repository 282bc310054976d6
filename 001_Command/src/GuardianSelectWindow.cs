/*
 * Lists every guardian in GuardianMgr so that one can be put on a chosen card as its protector,
 * moved from elsewhere, or removed. OnOpenSelectWindow stores the card sid, opens the window and
 * builds the list. Each row (GuardianGroup) compares its guardian's cardId and battle status with
 * that sid to pick its buttons and its sort name. The four server replies (into battle, out of
 * battle, put on pet, uninstall pet) are subscribed only while the window is open. Each successful
 * reply rebuilds the list, reusing pooled rows.
 */
using CrystalNetClient;
using UnityEngine;
using core;
using core.ProtoEnum;
using System.Collections.Generic;
using c2g;

//宠物选择界面
public class GuardianSelectWindow : BaseWindowWrapper<GuardianSelectWindow>
{
    #region 宠物列表组
    /// <summary>
    /// One list row. InitGroup binds the prefab's children once, and SetGroupValue can then refill
    /// them for any guardian.
    /// </summary>
    public class GuardianGroup : UIGroup
    {
        private UILabel lblName;
        private UILabel lblGrowthLv;
        private GameObject objProtectState;
        private GameObject objBattleState;
        private UISprite sptQuality;
        private UISprite sptIcon;
        private UILabel lblLv;
        private UIButton btnProtect;
        private UIButton btnReplace;
        private UIButton btnUnload;
        private UILabel[] lblAttrList = new UILabel[5];

        /// <summary>
        /// The last guardian shown, which the button handlers read for its sid and cardId.
        /// </summary>
        private GuardianInfo data;

        /// <summary>
        /// These three flags are recomputed on every SetGroupValue and decide which buttons
        /// OnReplace and the row show.
        /// </summary>
        private bool isThisGuardianProtect = false;//是否是当前卡保护着
        private bool isOtherProtect = false;//是否别的卡保护着
        private bool isInBattle = false;//是否在战斗中

        //初始化
        public override void InitGroup(GameObject _parent)
        {
            parent = _parent;
            lblName = _parent.GetChildControl<UILabel>("Guardian/Lbl_Name");
            lblGrowthLv = _parent.GetChildControl<UILabel>("Guardian/Lbl_GrowthLv");
            objProtectState = _parent.GetChildControl<Transform>("Guardian/Lbl_Protect").gameObject;
            objBattleState = _parent.GetChildControl<Transform>("Guardian/Lbl_Battle").gameObject;

            sptQuality = _parent.GetChildControl<UISprite>("Guardian/Prefab_Guardian/Spt_Quality");
            sptIcon = _parent.GetChildControl<UISprite>("Guardian/Prefab_Guardian/Spt_Icon");
            lblLv = _parent.GetChildControl<UILabel>("Guardian/Prefab_Guardian/Lbl_Lv");

            btnProtect = _parent.GetChildControl<UIButton>("Btn_Protect");
            btnReplace = _parent.GetChildControl<UIButton>("Btn_Replace");
            btnUnload = _parent.GetChildControl<UIButton>("Btn_Unload");
            EventDelegate.Set(btnProtect.onClick, OnProtect);
            EventDelegate.Set(btnReplace.onClick, OnReplace);
            EventDelegate.Set(btnUnload.onClick, OnUnload);

            for (var i = 0; i < 5; i++)
            {
                lblAttrList[i] = _parent.GetChildControl<UILabel>("Guardian/Effect/Lbl_Effect" + (i + 1));
            }
        }
        //显示数据
        public void SetGroupValue(GuardianInfo _data)
        {
            data = _data;
            lblGrowthLv.text = GameMessage.GetLang("guardianGrowLV") + ":" + _data.data.growLevel.ToString();
            RefIcon.SetSprite(sptQuality, PluginSingleton<GeneralDefine>.Instance.GetQualityIcon((int)_data.guardian.Rating));
            RefIcon.SetSprite(sptIcon, _data.guardian.icon);
            lblLv.text = _data.guardianLevel.GetName();

            isThisGuardianProtect = _data.data.cardId == BaseWindowWrapper<GuardianSelectWindow>.instance.cardSid;
            // A cardId of 0 means the guardian protects no card; any other id that isn't the
            // window's card counts as another card.
            isOtherProtect = (_data.data.cardId != 0 && !isThisGuardianProtect);
            isInBattle = (_data.data.status == 1);
            lblName.text = _data.name;
            objProtectState.SetActive(isThisGuardianProtect || isOtherProtect);
            // The name is the sort key for the alphabetically sorted table: "a" is this card's
            // protector, "b" is free, "c" protects another card, and "d" is in battle. Later
            // assignments override earlier ones, so battle beats c and b, and this card's
            // protector beats all. The number 100 − level puts higher levels first; for example,
            // level 30 gives "b70", which sorts before level 5 as "b95".
            parent.name = isOtherProtect ? "c" + (100 - _data.data.level) : "b" + (100 - _data.data.level);
            objBattleState.SetActive(isInBattle);
            if (isInBattle)
                parent.name = "d" + (100 - _data.data.level);
            if (isThisGuardianProtect)
                parent.name = "a" + (100 - _data.data.level);
            // Protect shows only for a free guardian, replace for one busy elsewhere or in battle,
            // and unload for this card's own protector.
            btnProtect.gameObject.SetActive(!(isOtherProtect || isInBattle || isThisGuardianProtect));
            btnReplace.gameObject.SetActive(isOtherProtect || isInBattle);
            btnUnload.gameObject.SetActive(isThisGuardianProtect);

            // Fixed values are shown raw, while ratios are in ten-thousandths; for example, 2500
            // is shown as 25.00%.
            lblAttrList[0].text = GeneralDefine.GetPropName(BuffType.FixedPhysicsAtk) + ":" + _data.GetFixedValue(BuffType.FixedPhysicsAtk);
            lblAttrList[1].text = GeneralDefine.GetPropName(BuffType.FixedMagicDefense) + ":" + _data.GetFixedValue(BuffType.FixedMagicDefense);
            lblAttrList[2].text = GeneralDefine.GetPropName(BuffType.FixedPhysicsDefense) + ":" + _data.GetFixedValue(BuffType.FixedPhysicsDefense);
            lblAttrList[3].text = GeneralDefine.GetPropName(BuffType.DodgeRatio) + ":" + (_data.GetRatioValue(BuffType.DodgeRatio) / 10000f).ToString("P2");
            lblAttrList[4].text = GeneralDefine.GetPropName(BuffType.CriticalHitRatio) + ":" + (_data.GetRatioValue(BuffType.CriticalHitRatio) / 10000f).ToString("P2");
        }
        //卡保护
        private void OnProtect()
        {
            // Binds this guardian to the window's current card; the row changes only after a
            // successful put-on-pet reply triggers a refresh.
            PluginSingleton<GuardianMgr>.Instance.Send_C11a9_PutOnPet(data.data.sid, BaseWindowWrapper<GuardianSelectWindow>.instance.cardSid);
        }
        //卡替换
        private void OnReplace()
        {
            // Battle is checked first, so a guardian that is both in battle and protecting another
            // card gets the battle notice. Choosing cancel does nothing.
            if (isInBattle)//先弹确认框，然后保护
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("guardianInBattleNotice"), () =>
                {
                    PluginSingleton<GuardianMgr>.Instance.Send_C11a9_PutOnPet(data.data.sid, BaseWindowWrapper<GuardianSelectWindow>.instance.cardSid);
                }, UnityEngineExtends.DoNothing, false);
            }
            else if (isOtherProtect)
            {
                // The card is looked up only to name it in the confirmation text.
                string cardName = PluginSingleton<CardListMgr>.Instance.GetPlayerCardInfo(data.data.cardId).cardData.Name;
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
                    GameMessage.GetLang("guardianInCard", GameMessage.GetLang(cardName)), () =>
                    {
                        PluginSingleton<GuardianMgr>.Instance.Send_C11a9_PutOnPet(data.data.sid, BaseWindowWrapper<GuardianSelectWindow>.instance.cardSid);
                    }, UnityEngineExtends.DoNothing, false);
            }
        }
        //卸除保护
        private void OnUnload()
        {
            PluginSingleton<GuardianMgr>.Instance.Send_C11aa_UninstallPet(data.data.sid);
        }
    }
    #endregion

    private UIPanel panelGuardian;
    private UITable tableGuardian;
    private UIScrollView scrollViewGuardian;
    private GameObject guardianPrefab;
    /// <summary>
    /// Pool of rows that grows in OnSetValue and never shrinks; rows beyond the current guardian
    /// count are hidden instead.
    /// </summary>
    private List<GuardianGroup> GroupList = new List<GuardianGroup>();
    /// <summary>
    /// Each row reads this through the window instance to tell its own card from others.
    /// </summary>
    private long cardSid;//当前卡sid

    private UIButton btnClose;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        panelGuardian = uiPrefab.GetChildControl<UIPanel>("UISv_List/Panel");
        tableGuardian = uiPrefab.GetChildControl<UITable>("UISv_List/Panel/UIGrid");
        // Alphabetic sorting orders rows by the names that SetGroupValue assigns.
        tableGuardian.sorting = UITable.Sorting.Alphabetic;
        scrollViewGuardian = uiPrefab.GetChildControl<UIScrollView>("UISv_List/Panel");
        guardianPrefab = uiPrefab.GetChildControl<Transform>("UISv_List/Prefab_Guardian").gameObject;
        subUIPanels.Add(panelGuardian);

        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(btnClose.onClick, DoClose);
    }
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Each handler is removed in OnPreClose with the same ids, so replies refresh the list
        // only while the window is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 167, S11a7_IntoBattle, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 168, S11a8_OutBattle, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 169, S11a9_PutOnPet, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 170, S11aa_UninstallPet, true);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 167, S11a7_IntoBattle);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 168, S11a8_OutBattle);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 169, S11a9_PutOnPet);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 170, S11aa_UninstallPet);
    }
    protected override void OnClose()
    {
        base.OnClose();
    }
    protected override void OnOpen()
    {
        base.OnOpen();
    }
    //显示
    public void OnOpenSelectWindow(long _cardSid)
    {
        // Must be set before OnSetValue, because rows compare their cardId against
        // instance.cardSid.
        cardSid = _cardSid;
        DoOpen();
        OnSetValue();
    }
    //显示列表
    private void OnSetValue()
    {
        List<GuardianInfo> guardianList = PluginSingleton<GuardianMgr>.Instance.guardianSystem.guardianList;

        // Row i shows guardian i, and a new row is instantiated from the prefab only when the
        // guardian list is longer than the pool.
        for (var i = 0; i < guardianList.Count; i++)
        {
            if (i >= GroupList.Count)
            {
                GuardianGroup group = new GuardianGroup();
                GameObject obj = NGUITools.AddChild(tableGuardian.gameObject, guardianPrefab);
                group.InitGroup(obj);
                GroupList.Add(group);
            }

            GroupList[i].SetGroupValue(guardianList[i]);
            GroupList[i].parent.SetActive(true);
        }
        for (var i = guardianList.Count; i < GroupList.Count; i++)
        {
            GroupList[i].parent.SetActive(false);
        }
        // Repositioning re-sorts the rows by their new names, then the scroll view is returned to
        // its start.
        tableGuardian.repositionNow = true;
        scrollViewGuardian.ResetPosition();
    }
    //更新上场状态
    private void S11a7_IntoBattle(NetworkPacket _msg)
    {
        // A failed result leaves the list as it was; on success the whole list is rebuilt from
        // GuardianMgr.
        var st = _msg.GetPacketData<c2g.S_IntoBattle.data>();
        if (st.result == GeneralErrorResult.Succeed)
        {
            OnSetValue();
        }
    }
    //更新下场状态
    private void S11a8_OutBattle(NetworkPacket _msg)
    {
        var st = _msg.GetPacketData<c2g.S_OutBattle.data>();
        if (st.result == GeneralErrorResult.Succeed)
        {
            OnSetValue();
        }
    }
    //更新保护状态
    private void S11a9_PutOnPet(NetworkPacket _msg)
    {
        // Same refresh rule as the other handlers: the whole list is rebuilt only on a successful
        // result.
        var st = _msg.GetPacketData<c2g.S_PutOnPet.data>();
        if (st.result == GeneralErrorResult.Succeed)
        {
            OnSetValue();
        }
    }
    //更新保护状态
    private void S11aa_UninstallPet(NetworkPacket _msg)
    {
        var st = _msg.GetPacketData<c2g.S_UninstallPet.data>();
        if (st.result == GeneralErrorResult.Succeed)
        {
            OnSetValue();
        }
    }
}
