/*
 * Card picker for the tower mode that either heals or revives one card. OpenType sets the title
 * and mode, opens the window and refreshes the card list. That list is filtered by PredicateCard,
 * which reads the mode, and an empty list shows a notice and closes the window again. Picking a
 * card asks for confirmation, then sends the heal or revive request for that card's sId and closes
 * the window.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;


public class TowerRebackListWindow : BaseWindowWrapper<TowerRebackListWindow>
{

    UILabel lblTitle;

    WrapCardListViewer<UITeamCardGroup> cardListView = new WrapCardListViewer<UITeamCardGroup>();

    List<CardInfo> recordBattle;

    /// <summary>
    /// Mode read by both PredicateCard and EvanHandle, so it must be set before the list refreshes.
    /// </summary>
    SelectType type;
    enum SelectType
    {
        BloodAdd,
        Reback,
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        lblTitle = uiPrefab.GetChildControl<UILabel>("Spt_Bg/Lbl_Title");

        cardListView.Init(uiPrefab.GetChildControl<UIPanel>("UISv_List/Panel"));
        cardListView.viewCardType = OwnCardType.TOWER;
        // A click calls EvanHandle with the group, its card and its index, while filtering and
        // ordering run on each refresh.
        cardListView.ItemClickEvent = EvanHandle;
        //此处修改规则
        cardListView.Predicate = PredicateCard;
        cardListView.Sort = CardInfo.CompareCard;
        subUIPanels.Add(cardListView.cardListPanel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    private static Dictionary<string, int> yu;
    public void OpenType(string Type)
    {
        recordBattle = PluginSingleton<CardTeamMgr>.Instance.towerTeam.recordBattle;
        switch (Type)
        {
            case "BloodAdd":
                lblTitle.text = GameMessage.GetLang("en_AddBlood");
                type = SelectType.BloodAdd;
                break;
            case "Reback":
                lblTitle.text = GameMessage.GetLang("en_Reback");
                type = SelectType.Reback;
                break;
            default:
                // An unknown string keeps the previous mode and title.
                break;
        }
        Open();
        // Refreshing after Open, with type already set, makes the filter use the mode just chosen.
        cardListView.RefreshListView();
        //如果无法选择武将则关闭页面
        if (cardListView.wrapGrid.allItemCount == 0)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("en_LevelTowerNoSelectCard"));
            DoClose();
        }
    }

    private void EvanHandle(UITeamCardGroup _cardGroup, CardInfo _card, int _index)
    {
        if (type == SelectType.BloodAdd)
        {
            // The heal request is sent only after the player confirms, and the list closes. Cancelling does nothing.
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("en_UseBloodAddConfirm"), delegate()
            {
                Launch.session.Send(make_C0588_UseBloodItem.Make(_card.sId));
                DoClose();
            },
            UnityEngineExtends.DoNothing);
        }
        else
        {
            // Once usedRevive reaches 4, only a notice is shown and no revive request is sent.
            if (Singleton<ActivityTowerMgr>.Instance.progressInfo.data.usedRevive >= 4)
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("en_UseReviveEnd"));
            }
            else
            {
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("en_UseRebackConfirm"), delegate()
                {
                    Launch.session.Send(make_C0589_ReviveCard.Make(_card.sId));
                    DoClose();
                },
                UnityEngineExtends.DoNothing);
            }
        }
    }

    private bool PredicateCard(CardInfo _card)
    {
        if (type == SelectType.BloodAdd)
        {
            // The list drops the cards this returns true for: healing drops the fallen (hp 0), the
            // whole (-1) and those not yet fought (-2), so it lists the wounded; reviving lists the fallen.
            return _card.cardHp == 0 || _card.cardHp == -1 || _card.cardHp == -2;
        }
        return _card.cardHp != 0;
    }
}
