/*
 * Drives a card's breakthrough panel. It shows one of two views: the open view, with the required
 * quality and up to two cost slots, or the detail view of an existing breakthrough property, with
 * a recast button. InitGroup must run first to bind the widgets and create both SpendItemGroup
 * slots. SetGroupValue then fills whichever view applies and stores the card, the break info, the
 * filtered spendable cards and equips, and their required counts. OnClickOpen builds the break
 * request from that stored state, so it reflects the latest SetGroupValue call. OnClickRecast
 * opens the recast window for the stored card and break info.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Card突破属性组件.
/// </summary>
public class BreakProGroup : UIGroup
{
    /// <summary>
    /// 突破开启部分.
    /// </summary>
    private GameObject goOpen;
    private UIButtonEx btnOpen;
    private UILabelEx openTitle;
    private UILabelEx openCondition;
    private UISprite sptCheck;    

    /// <summary>
    /// 突破详情.
    /// </summary>
    private GameObject goDetail;
    private UIButtonEx btnRecast;
    private UILabelEx lblTitle;
    private UILabelEx lblDetail;

    /// <summary>
    /// Two slots, one for each of the at most two cost entries that SetGroupValue displays.
    /// </summary>
    private SpendItemGroup[] spendItems = new SpendItemGroup[2];
    /// <summary>
    /// Candidate cards and equips found by SetGroupValue; OnClickOpen sends the serial ids of the
    /// first cardExpend and equipExpend entries.
    /// </summary>
    private List<CardInfo> spendCards = new List<CardInfo>();
    private List<EquipInfo> spendEquips = new List<EquipInfo>();

    private CardInfo card;
    private CardBreakInfo breakInfo; //当前突破详情

    /// <summary>
    /// Both are reset to zero on each open-view refresh, so a cost list with no card entry leaves
    /// cardExpend at 0 and OnClickOpen sends without a prompt.
    /// </summary>
    private int cardExpend;
    private int equipExpend;
    private Color origColor;

    public BreakProGroup()
        :base()
    {
        
    }

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        goOpen = _parent.GetChildControl<Transform>("Container_Open").gameObject;
        btnOpen = _parent.GetChildControl<UIButtonEx>("Container_Open/Btn_open");
        openTitle = _parent.GetChildControl<UILabelEx>("Container_Open/Lbl_Title");
        openCondition = _parent.GetChildControl<UILabelEx>("Container_Open/Lbl_Condition");
        // Captured before any refresh can turn the label green, so a failed condition can restore
        // it.
        origColor = openCondition.color;

        //突破消耗道具
        for (int i = 0; i < spendItems.Length; i++)
        {
            spendItems[i] = new SpendItemGroup();
        }
        spendItems[0].InitGroup(_parent.GetChildControl<Transform>("Container_Open/Container_Cost/Spt_MaterialOne").gameObject);
        spendItems[1].InitGroup(_parent.GetChildControl<Transform>("Container_Open/Container_Cost/Spt_MaterialTwo").gameObject);

        sptCheck = _parent.GetChildControl<UISprite>("Container_Open/Spt_Tick");

        goDetail = _parent.GetChildControl<Transform>("Container_Detial").gameObject;
        btnRecast = _parent.GetChildControl<UIButtonEx>("Container_Detial/Btn_Exchange");
        lblTitle = _parent.GetChildControl<UILabelEx>("Container_Detial/Lbl_Title");
        lblTitle.color = openTitle.color;
        lblDetail = _parent.GetChildControl<UILabelEx>("Container_Detial/Lbl_Ability");
        lblDetail.color = Color.white;
    }

    /// <summary>
    /// 设置突破资料
    /// </summary>
    /// <param name="_card"></param>
    /// <param name="_breakInfo"></param>
    public void SetGroupValue(CardInfo _card, CardBreakInfo _breakInfo)
    {
        // On a null card or breakOrder 0 it returns before touching either container, so whatever
        // was shown before stays visible.
        if (_card == null || _card.breakOrder == 0)
        {
            return;
        }
        card = _card;
        breakInfo = _breakInfo;
        // Existing break info takes priority and selects the detail view.
        if (_breakInfo != null)
        {
            goOpen.gameObject.SetActive(false);
            goDetail.gameObject.SetActive(true);
            // EventDelegate.Set replaces the handler list, so repeated refreshes do not stack
            // click handlers.
            EventDelegate.Set(btnRecast.onClick, OnClickRecast);
            lblTitle.text = _breakInfo.GetBreakProName();
            lblDetail.text = _breakInfo.GetBreakProDetail();
            lblDetail.effectColor = CardBreakInfo.GetQualityEffectColor(_breakInfo.proQuality);
        }
        else if(_card.breakOrder != -1)
        {
            // With no break info and breakOrder -1, neither container is changed.
            goOpen.gameObject.SetActive(true);
            goDetail.gameObject.SetActive(false);
            // The lambda captures _card, which OnClickOpen uses to name the universal item in its
            // prompt.
            EventDelegate.Set(btnOpen.onClick, delegate ()
            {
                OnClickOpen(_card);
            });
            RefCardBreakCondition refCondition = RefCardBreakCondition.GetRef(_card.NextCardBreakID);
            // A missing condition returns after the open view is shown, but before the cost slots
            // and button state are refreshed.
            if(refCondition == null)
            {
                return;
            }

            List<RewardStruct> needList = refCondition.GetBreakCostItems();
            spendCards.Clear();
            spendEquips.Clear();
            cardExpend = 0;
            equipExpend = 0;
            int universalCount = 0;
            openTitle.text = GameMessage.GetLang("CardBreakConditionTitle", _card.breakOrder);
            openCondition.text = GameMessage.GetLang(refCondition.NeedCardQuality.ToString());
            // Example: card quality 3 against a required quality of 4 fails, so the condition
            // label keeps its original color.
            bool isMeetCondition = card.quality >= (int)refCondition.NeedCardQuality;
            bool isMeetCost = true;
            for (int i = 0; i < needList.Count; i++)
            {
                //最多显示两个
                if(i >= 2)
                {
                    break;
                }
                RewardStruct reward = needList[i];
                switch (reward.ItemType)
                {
                    case PrizeType.Card:
                        int cardID = reward.ItemID;
                        // The list is replaced by the card's own list. The card being broken is
                        // removed so it can't be spent on itself.
                        spendCards = PluginSingleton<CardListMgr>.Instance.GetRefIDList(cardID);
                        spendCards.Remove(_card);
                        spendCards.RemoveAll(CardInfo.PredicateCard);
                        cardExpend = reward.count;
                        // A temporary card is built only to read the required card's first star
                        // level, which selects the universal item count.
                        CardInfo tempCard = new CardInfo();
                        tempCard.SetRefData(reward.ItemID, 1);
                        universalCount = PluginSingleton<ItemMgr>.Instance.GetUniversalCount(tempCard.cardData.StarLevel[0]);
                        spendItems[i].SetSpendGroupValue(reward.ItemType, reward.ItemID, spendCards.Count, cardExpend, universalCount, true);
                        break;
                    case PrizeType.Equip:
                        int equipID = reward.ItemID;
                        spendEquips = PluginSingleton<ItemMgr>.Instance.GetEquipList(equipID);
                        // Equips are excluded if attached to a card, enhanced, washed or refined.
                        spendEquips.RemoveAll((x)=> 
                        { return  x.equipCardId != 0 ||  x.enhanceLevel > 0 || x.HasWashed()||x.refineLevel>0; });
                        equipExpend = reward.count;
                        spendItems[i].SetSpendGroupValue(reward.ItemType, reward.ItemID, spendEquips.Count, equipExpend);
                        break;
                    default:
                        spendItems[i].SetSpendGroupValue(reward.ItemType, reward.ItemID, PluginSingleton<ItemMgr>.Instance.GetItemCount(reward.ItemID), reward.count);
                        break;
                }
                spendItems[i].UseItemTips(UIWidget.Pivot.Left);
                //检测突破道具消耗是否足够
                bool flag = true;
                if(reward.ItemType == PrizeType.Card)
                {
                    // Universal items count toward the card cost: 1 matching card plus 2 universal
                    // items against a need of 3 passes.
                    flag = (spendCards.Count + universalCount) >= cardExpend;
                }
                else if(reward.ItemType == PrizeType.Equip)
                {
                    flag = spendEquips.Count >= equipExpend;
                }
                else
                {
                    int haveCnt = ItemMgr.GetItemCount(reward.ItemType, reward.ItemID);
                    flag = haveCnt >= reward.count;
                }

                // One short cost makes the whole cost check fail.
                isMeetCost &= flag;
            }
            btnOpen.isEnabled = isMeetCondition && isMeetCost;
            openCondition.color = isMeetCondition ? Color.green : origColor;
            sptCheck.gameObject.SetActive(isMeetCondition);
        }        
    }

    /// <summary>
    /// 突破开启
    /// </summary>
    private void OnClickOpen(CardInfo _card)
    {
        List<long> sidList = new List<long>();
        // Only the first cardExpend candidates are sent; with 5 candidates and a need of 2, two
        // ids go out.
        for (int i = 0; i < spendCards.Count; i++)
        {
            if (i < cardExpend)
            {
                sidList.Add(spendCards[i].sId);
            }
        }
        List<long> eqSIdList = new List<long>();
        for (int i = 0; i < spendEquips.Count; i++)
        {
            if (i < equipExpend)
            {
                eqSIdList.Add(spendEquips[i].sId);
            }
        }
        // Only owned matching cards count here. On a shortfall a confirm prompt states how many
        // universal items will be used. For example, a need of 3 with 1 card owned gives 2, and
        // confirming sends the same shorter id list.
        if (spendCards.Count >= cardExpend)
        {
            // The button is disabled after sending to block repeated clicks; the prompt path
            // leaves it enabled.
            PluginSingleton<CardListMgr>.Instance.Send_C0337_CardBreak(card.sId, sidList, eqSIdList);            
            //防止连续点击
            btnOpen.isEnabled = false;
        }
        else
        {
            int universalCount = cardExpend - spendCards.Count;
            // The universal item name comes from the first star level of the card being broken.
            string universalName = PluginSingleton<ItemMgr>.Instance.GetUniversalName(_card.cardData.StarLevel[0]);
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ConsumeUniversal2", universalCount, universalName), GameMessage.GetLang("Cancel"), GameMessage.GetLang("OK"),()=> { }, delegate () { PluginSingleton<CardListMgr>.Instance.Send_C0337_CardBreak(card.sId, sidList, eqSIdList); }, false);
        }
    } 

    private void OnClickRecast()
    {
        // Recast needs the break info stored by the detail view.
        if(breakInfo == null)
        {
            return;
        }
        BaseWindowWrapper<UnderstandWindow>.instance.OpenWindow(card, breakInfo);
    }

    static System.Predicate<EquipInfo> vm;
}
