/*
 * Window for choosing free cards in the ladder arena, using LadderArenaMgr's offered cards
 * (nextFreeCard) and its chosen cards (selectFreeCard). While the window is open, a handler for
 * message 11/166 refreshes the view after each selection reply. A refresh closes the window once
 * the chosen count reaches GeneralDefine.LadderArenaFreeCount. Otherwise it fills up to three
 * ChooseCardGroup slots and shows a chosen/limit counter. A slot click asks for confirmation and
 * then sends the slot's sid as the selection.
 */
using UnityEngine;
using System;

public class TeamArenaChooseWindow : BaseWindowWrapper<TeamArenaChooseWindow>
{
    private UILabelEx selectAmount;
    /// <summary>
    /// Three fixed slots, bound to the children named Card1 to Card3.
    /// </summary>
    private ChooseCardGroup[] chooseCard = new ChooseCardGroup[3];

    protected override void OnInitUIControlLogic()
    {

        base.OnInitUIControlLogic();
        for (int i = 0; i < chooseCard.Length; i++)
        {
            chooseCard[i] = new ChooseCardGroup();
            chooseCard[i].InitGroup(uiPrefab.GetChildControl<Transform>("Card" + (i + 1)).gameObject);
        }
        selectAmount = uiPrefab.GetChildControl<UILabelEx>("Spt_Bg/Lbl_Tips");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The handler is registered in OnPreOpen and removed in OnPreClose, so selection replies
        // refresh only this open window.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 166, S0ba6_SelectFreeCard);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshChooseView();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 166, S0ba6_SelectFreeCard);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void RefreshChooseView()
    {
        // This also runs from OnOpen, so opening the window after the limit is reached closes it
        // at once. Example: limit 3 with 3 cards chosen gives 3 >= 3, so the window closes.
        if (PluginSingleton<LadderArenaMgr>.Instance.selectFreeCard.Count >= PluginSingleton<GeneralDefine>.Instance.LadderArenaFreeCount)
        {
            DoClose();
            return;
        }

        UINormalEffect.BeginEffect(this, "UI_Weeklyfree", uiPrefab, 0, 0, true); //特效需求

        // Min keeps the index inside both the three card slots and the server list. If the server
        // sends 1 card, only slot 0 is written and shown.
        int duringIndex = Mathf.Min(chooseCard.Length, PluginSingleton<LadderArenaMgr>.Instance.nextFreeCard.Count);
        for (int i = 0; i < chooseCard.Length; i++)
        {
            chooseCard[i].parent.SetActive(i < duringIndex);
        }
        for (int i = 0; i < duringIndex; i++)
        {
            chooseCard[i].SetCardGroupValue(PluginSingleton<LadderArenaMgr>.Instance.nextFreeCard[i]);
        }


        // The counter shows chosen/limit, for example "1/3".
        selectAmount.text = string.Format("{0}/{1}", PluginSingleton<LadderArenaMgr>.Instance.selectFreeCard.Count, PluginSingleton<GeneralDefine>.Instance.LadderArenaFreeCount);
    }

    /// <summary>
    /// The packet body is not read. The refresh uses the state already held in LadderArenaMgr.
    /// </summary>
    void S0ba6_SelectFreeCard(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshChooseView();
    }
}

/// <summary>
/// One free-card slot: the base team card view plus a detail button and a name label.
/// </summary>
public class ChooseCardGroup : UITeamCardGroup
{
    public UIButton viewDetail;
    public UILabelEx cardName;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        viewDetail = parent.GetChildControl<UIButton>("Btn_Look");

        cardName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
    }

    public override void SetCardGroupValue(CardInfo _card)
    {
        base.SetCardGroupValue(_card);
        // A null card still passes through the base update, but the name and click handlers are
        // left as they were.
        if (_card == null)
        {
            return;
        }

        if (cardName != null)
        {
            cardName.text = _card.cardData.GetName();
        }

        // Set replaces the slot's earlier select handler, so refilling a slot does not stack
        // selection requests.
        EventDelegate.Set(groupButton.onClick, SelectFreeCard);
        EventDelegate.Add(viewDetail.onClick, ViewCardDetail);
    }

    public void ViewCardDetail()
    {
        CardTipsWindow.instance.OpenCardTips(card, teamType);
    }

    public void SelectFreeCard()
    {
        // The confirmation's cancel action does nothing. Its confirm action sends the slot's sid
        // as an int. The reward preview is filled after the tooltip window is opened.
        SelectedItemTipWindow.instance.OpenAndShowTooltip(GameMessage.GetLang("SelectFreeCardTip", card.cardData.GetName()),
            UnityEngineExtends.DoNothing,
            () =>
            {
                PluginSingleton<LadderArenaMgr>.Instance.Send_SelectFreeCard((int)sid);
            });
        SelectedItemTipWindow.instance.SetItemReward(new RewardStruct(card.cardData, 0));
    }
}
