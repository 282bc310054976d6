/*
 * Drives one rune socket on a card. SetData shows a rune that is not socketed, dimmed and locked,
 * and picks a state from the owned count, the card's level against the rune's needed level, and
 * whether the rune can be merged. SetEquipData shows a socketed rune at full color with the ball
 * toggle on. Both store the rune, card and index that OnClick passes, with the state, to
 * RuneItemWindow.
 */
using core;
using UnityEngine;

public class RuneEquipGroup : UIGroup
{
    public UISprite sptIcon;
    public UIToggle tgeBall;
    public UISprite sptQuality;
    public UISprite sptAdd;
    public UILabelEx lblTip;
    public UISprite sptLock;

    private RefRune refRune;
    private RuneEquipState state;
    private bool hasNum;
    private bool canMerge;
    private CardInfo cardInfo;
    private int index;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = parent.AddMissingComponent<UIEventTrigger>();
        sptIcon = parent.GetChildControl<UISprite>("Spt_Icon");
        sptQuality = parent.GetChildControl<UISprite>("Spt_Quality");
        sptAdd = parent.GetChildControl<UISprite>("Spt_Add");
        lblTip = parent.GetChildControl<UILabelEx>("Lbl_Content");
        tgeBall = parent.GetChildControl<UIToggle>("Tge_Ball");
        sptLock = parent.GetChildControl<UISprite>("Spt_Lock");
        sptQuality.gameObject.SetActive(true);
        tgeBall.value = false;
        EventDelegate.Set(groupButton.onClick, OnClick);
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        // The base drops every handler; the slot's own stays, as OnClick ignores an empty slot.
        EventDelegate.Set(groupButton.onClick, OnClick);
        RefIcon.SetSprite(sptQuality, string.Empty);
        RefIcon.SetSprite(sptIcon, string.Empty);
        RefIcon.SetSprite(sptAdd, string.Empty);
        lblTip.text = string.Empty;
        refRune = null;
    }

    public void SetData(RuneInfo.data _runeInfo, CardInfo _cardinfo,int _index)
    {
        // A missing rune record, a missing card or a rune id of 0 each leave the socket empty.
        if (_runeInfo == null|| _cardinfo==null || _runeInfo.runeId == 0)
        {
            ClearGroup();
            return;
        }

        cardInfo = _cardinfo;
        index = _index;
        // cardInfo and index are stored before this lookup, so a failed lookup still updates them
        // while ClearGroup nulls refRune.
        refRune = RefRune.GetRef(_runeInfo.runeId);


        if (refRune == null)
        {
            ClearGroup();
            return;
        }

        sptAdd.enabled = true;
        lblTip.enabled = true;

        // Black at half alpha dims the icon to show that the rune is not socketed yet.
        sptIcon.color = Color.black;
        sptIcon.alpha = 0.5f;
        sptLock.enabled = true;

        RefIcon.SetSprite(sptIcon, refRune.Icon);
        hasNum = _runeInfo.count > 0;
        // Asks whether enough material exists to merge one of this rune; the answer is used only
        // when none are owned.
        canMerge = PluginSingleton<ItemMgr>.Instance.CanMergeRuneEnough(_runeInfo.runeId, 1);

        // Four outcomes: owned with enough card level is CAN_EQUIP, owned with too low a level is
        // NOLEVEL, none owned but mergeable is CanMerge, otherwise NoRune. For example, owning 1
        // rune with NeedLevel 30 on a level 25 card gives NOLEVEL.
        if (hasNum)
        {
            if (_cardinfo.level < refRune.NeedLevel)
            {
                state = RuneEquipState.NOLEVEL;
                lblTip.color = Color.gray;
                RefIcon.SetSprite(sptAdd, "RuneNotInlay");
                lblTip.text = GameMessage.GetLang("NoSet");
            }
            else
            {
                state = RuneEquipState.CAN_EQUIP;
                lblTip.color = Color.green; ;
                RefIcon.SetSprite(sptAdd, "RuneCanInlay");
                lblTip.text = GameMessage.GetLang("CanSet");
            }
        }
        else
        {
            if (canMerge)
            {
                state = RuneEquipState.CanMerge;
                lblTip.color = Color.green;
                RefIcon.SetSprite(sptAdd, "RuneCanInlay");
                lblTip.text = GameMessage.GetLang("CanMerge");
            }
            else
            {
                state = RuneEquipState.NoRune;
                lblTip.color = Color.gray;
                // With no rune and no merge option, the add marker is hidden while the tip text
                // stays.
                sptAdd.enabled = false;
                RefIcon.SetSprite(sptAdd, "RuneNotInlay");
                lblTip.text = GameMessage.GetLang("NoRune");
            }
        }

        SetBallState(false);


        
    }

    public void SetEquipData(int _runeId, CardInfo _cardinfo, int _index)
    {
        // An unknown id keeps the current display, but refRune is now null, so OnClick does
        // nothing.
        refRune = RefRune.GetRef(_runeId);

        if (refRune == null)
        {
            return;
        }

        cardInfo = _cardinfo;
        index = _index;

        state = RuneEquipState.ALREADY_EQUIP;

        sptAdd.enabled = false;
        lblTip.enabled = false;

        sptLock.enabled = false;

        // White at full alpha undoes the dimming that SetData applies.
        sptIcon.color = Color.white;
        sptIcon.alpha = 1;

        RefIcon.SetSprite(sptIcon, refRune.Icon);

        SetBallState(true);
    }

    private void OnClick()
    {
        if (refRune == null)
        {
            return;
        }

        BaseWindowWrapper<RuneItemWindow>.instance.OpenWindow();
        BaseWindowWrapper<RuneItemWindow>.instance.onlyNoRune = false;
        // Passes the state last set by SetData or SetEquipData, together with this socket's card
        // and index.
        BaseWindowWrapper<RuneItemWindow>.instance.SetData(state, refRune, cardInfo, index, false);
    }

    public void SetBallState(bool isEquip)
    {
        tgeBall.value = isEquip;
    }
}
