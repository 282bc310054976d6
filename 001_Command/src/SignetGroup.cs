/*
 * UI groups that display one signet. SignetBaseGroup binds the name, quality sprite and icon
 * sprite. After UseItemTips is called, pressing it shows tips for every gem in the card's signet
 * slots, and dragging or releasing hides them. SignetGroup adds a description, equip and unlock
 * buttons, and selection and lock flags. Its SetGroup fills the text, UpdateState and OnSelected
 * set visibility from the in-use and selected refIds, and the buttons send equip or activate
 * requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignetBaseGroup : UIGroup
{
    public UILabelEx lblName;

    public UISprite sptQuality;

    public UISprite sptIcon;

    //卡
    public CardInfo card;

    //印玺
    public SignetInfo sigent;

    //是否使用宝石tips [UseItemTips & OpenToolTipFunc]
    protected bool useItemTips;

    protected UIWidget.Pivot pivot = UIWidget.Pivot.Center;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        // Adds a UIEventTrigger to the parent if none exists; OpenToolTipFunc binds press and
        // release to it.
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(parent);
        lblName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        sptQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
        sptIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
    }

    /// <summary>
    /// 设置印玺属性，状态等 （未点击状态）
    /// </summary>
    /// <param name="_card"></param>
    /// <param name="_sigent"></param>
    /// <param name="_useRefId"></param>
    public virtual void SetGroup(CardInfo _card, SignetInfo _sigent, int _useRefId)
    {
        // A null card or signet empties the group and leaves the previous card field unchanged.
        if (_card == null || _sigent == null)
        {
            Clear();
            return;
        }
        card = _card;
        sigent = _sigent;

        RefIcon.SetSprite(sptQuality, GeneralDefine.Instance.GetSignetQualityIcon((int)_sigent.refData.Quality));
        RefIcon.SetSprite(sptIcon, _sigent.refData.Icon);

        // The name is wrapped in NGUI color markup before being placed into a language template.
        string name = string.Format("[412712]{0}[-]", _sigent.refData.GetName());

        // Three label variants: locked, unlocked but not equipped (refId differs from _useRefId),
        // and equipped, which shows the plain colored name.
        if (!sigent.isUnlock)//未解锁
        {
            lblName.text = GameMessage.GetLang("Signet_UnlockName", name);
        }
        else if (_sigent.refId != _useRefId)//已解锁未装备
        {
            lblName.text = GameMessage.GetLang("Signet_UnEquip", name);
        }
        else //已解锁已装备
        {
            lblName.text = name;
        }
    }

    public virtual void Clear()
    {
        sigent = null;
        lblName.text = string.Empty;
        RefIcon.SetSprite(sptQuality, string.Empty);
        RefIcon.SetSprite(sptIcon, string.Empty);
    }

    /// <summary>
    /// Shows the signet with the unlock-tip text and does not set card, so OpenToolTip returns
    /// early unless card was set before.
    /// </summary>
    public void SetGroup(SignetInfo _sigent)
    {
        if (_sigent == null)
        {
            Clear();
            return;
        }
        sigent = _sigent;
        RefIcon.SetSprite(sptQuality, GeneralDefine.Instance.GetSignetQualityIcon((int)_sigent.refData.Quality));
        RefIcon.SetSprite(sptIcon, _sigent.refData.Icon);
        lblName.text = GameMessage.GetLang("SignetUnlockTip", _sigent.refData.GetName());
    }

    /// <summary>
    /// Must run after InitGroup, since groupButton is created there; otherwise OpenToolTipFunc
    /// binds nothing.
    /// </summary>
    public void UseItemTips(UIWidget.Pivot _pivot)
    {
        pivot = _pivot;
        useItemTips = true;
        OpenToolTipFunc();
    }

    /// <summary>
    /// 设置长按弹出属性
    /// </summary>
    private void OpenToolTipFunc()
    {
        if (useItemTips && groupButton != null)
        {
            EventDelegate.Set(groupButton.onPress, OpenToolTip);
            EventDelegate.Set(groupButton.onDragStart, Singleton<GemSlotToolTips>.Instance.HideToolTips);
            EventDelegate.Set(groupButton.onRelease, Singleton<GemSlotToolTips>.Instance.HideToolTips);
        }
    }

    /// <summary>
    /// 打开 宝石tips
    /// </summary>
    protected virtual void OpenToolTip()
    {        
        // Collects the card's equipped gems, skipping empty slots (sid 0) and logging any sid
        // without a GemInfo.
        if (card == null)
        {
            return;
        }

        List<GemInfo> gemList = new List<GemInfo>();
        for (int i = 0; i < card.cardSignet.slotInfoList.Count; i++)
        {
            long gemSid = card.cardSignet.slotInfoList[i].gemSid;
            if (gemSid == 0)
            {
                continue;
            }

            GemInfo gemInfo = ItemMgr.Instance.GetGemInfo(gemSid);
            if (gemInfo == null)
            {
                Debug.LogError("Error!!! gemSid: " + gemSid + "找不到GemInfo！");
                continue;
            }
            gemList.Add(gemInfo);
        }

        Singleton<GemSlotToolTips>.Instance.ShowGemTips(parent, pivot, true, null, 0, gemList);
    }
}

public class SignetGroup : SignetBaseGroup
{
    /// <summary>
    /// 印玺描述
    /// </summary>
    public UILabelEx lblDesc;

    /// <summary>
    /// 装备印玺按钮
    /// </summary>
    public UIButton btnEquip;

    public UISprite sptEquiped;

    public UIButton btnUnlock;

    public UISprite selectedFlag;

    /// <summary>
    /// 锁定标志
    /// </summary>
    public UISprite stpLockFlag;

    /// <summary>
    /// 印玺refId
    /// </summary>
    public int refId;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        lblDesc = _parent.GetChildControl<UILabelEx>("Lbl_Info");
        btnEquip = _parent.GetChildControl<UIButton>("Btn_Equip");
        sptEquiped = _parent.GetChildControl<UISprite>("Spt_Equiped");
        btnUnlock = _parent.GetChildControl<UIButton>("Btn_Unlock");
        selectedFlag = parent.GetChildControl<UISprite>("Spt_Selected");
        stpLockFlag = parent.GetChildControl<UISprite>("Spt_Lock");
        EventDelegate.Set(btnEquip.onClick, OnEquipSignet);
        EventDelegate.Set(btnUnlock.onClick, OnEquipUnlock);
    }

    /// <summary>
    /// The base call already handles null; this override then replaces the status-styled name with
    /// the plain name, and a locked signet shows the unlock tip instead of its description.
    /// </summary>
    public override void SetGroup(CardInfo _card, SignetInfo _info, int _useRefId)
    {
        base.SetGroup(_card, _info, _useRefId);

        if (_card == null || _info == null)
        {
            Clear();
            return;
        }
        refId = _info.refId;

        //印玺未激活能力
        lblDesc.text = _info.refData.GetDescription();
        //印玺名称
        lblName.text = _info.refData.GetName();


        if (!sigent.isUnlock)
        {
            lblDesc.text = GameMessage.GetLang("Signet_Unlock_Tip");
        }
    }

    /// <summary>
    /// 面板打开后和装备成功后调用
    /// </summary>
    public void UpdateState(int _useRefId, int _curRefId)
    {
        // use means this signet is in use; cur means it is the selected one. Equip shows only when
        // it is unlocked, selected and not in use. Unlock shows when it is locked and at least one
        // activation item is owned.
        if (sigent == null)
            return;
        //是否使用中
        bool use = sigent.refId == _useRefId;
        bool cur = sigent.refId == _curRefId;

        //装备的印玺
        sptEquiped.gameObject.SetActive(use);

        //锁定状态
        stpLockFlag.gameObject.SetActive(!sigent.isUnlock);

        //解锁的印玺，提供装备选项
        bool showBtnEquip = !use && sigent.isUnlock && cur;
        btnEquip.gameObject.SetActive(showBtnEquip);

        RefUniformItem uniItem = RefUniformItem.GetRef(sigent.refData.ActivationUniItem);
        // With no activation item reference, the method returns here and leaves the unlock button
        // and description as they were.
        if (uniItem == null)
            return;
        int haveNum = ItemMgr.GetItemCount(PrizeType.PrizeItem, uniItem.ItemID);

        //未解锁的印玺，拥有数量大于0 提供解锁的选项
        bool showBtnUnlock = !sigent.isUnlock && haveNum > 0;
        btnUnlock.gameObject.SetActive(showBtnUnlock);

        //未解锁的印玺，拥有数量为0 则文字提
        bool showLbelDesc = !sigent.isUnlock && haveNum == 0;
        // The description also shows when the signet is in use, or when it is unlocked but not
        // selected.
        showLbelDesc = showLbelDesc || use;
        showLbelDesc = showLbelDesc || (!cur && sigent.isUnlock);
        lblDesc.gameObject.SetActive(showLbelDesc);
    }

    /// <summary>
    /// 左边组件更新调用
    /// </summary>
    public void OnSelected(int _useRefId, int _curRefId)
    {
        // The selected flag depends only on _curRefId; the rest of the state is recomputed through
        // UpdateState.
        selectedFlag.gameObject.SetActive(sigent != null && sigent.refId == _curRefId);
        UpdateState(_useRefId, _curRefId);
    }

    public override void Clear()
    {
        base.Clear();
        refId = 0;
        lblDesc.text = string.Empty;
        RefIcon.SetSprite(sptIcon, string.Empty);
        btnEquip.gameObject.SetActive(false);
        btnUnlock.gameObject.SetActive(false);
    }

    #region 按钮触发的事件
    private void OnEquipSignet()
    {
        // refId is 0 after Clear, so a button on an empty group sends nothing.
        if (refId == 0)
        {
            return;
        }
        // Uses the card set by SetGroup; the refId guard alone does not check it.
        ItemMgr.Instance.Send_C1607_EquipSignet(refId, card.sId);
    }

    private void OnEquipUnlock()
    {
        if (refId == 0)
        {
            return;
        }
        ItemMgr.Instance.Send_C1605_ActiveSignet(refId);
    }

    #endregion
}
