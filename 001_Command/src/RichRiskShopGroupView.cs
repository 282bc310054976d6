/*
 * Shows one exchange entry in the rich-risk shop: a cost item with owned and needed counts, two
 * reward slots (an item reward and a score reward), remaining-stock text and an exchange button.
 * InitGroup binds the child controls once, and SetData fills them from a RichRiskExchange and may
 * be called again to redraw the same view. Pressing the button sends the stored exchangeID through
 * RichRiskMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class RichRiskShopGroupView : UIGroup
{
    UIButton exchangBtn;
    UISprite soldoutBtn;
    UILabel timesLbl;
    UILabel tipLbl;

    /// <summary>
    /// Holds a single cost slot, bound to the Condition child.
    /// </summary>
    List<ItemGroup> conditionList;
    List<ItemGroup> rewardList;

    RichRiskExchange goodInfo;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        exchangBtn = _parent.GetChildControl<UIButton>("Btn_Exchange");
        soldoutBtn = _parent.GetChildControl<UISprite>("Btn_GetDone");
        timesLbl = _parent.GetChildControl<UILabel>("Btn_Exchange/Lbl_Content");
        tipLbl = _parent.GetChildControl<UILabel>("Lbl_Tip");

        conditionList = new List<ItemGroup>();
        var item = new ItemGroup();
        item.InitGroup(_parent.GetChildControl<UIButton>("Condition").gameObject);
        conditionList.Add(item);

        rewardList = new List<ItemGroup>();
        item = new ItemGroup();
        item.InitGroup(_parent.GetChildControl<UIButton>("ConditionList/Reward1").gameObject);
        item.UseItemTips(UIWidget.Pivot.Top);
        rewardList.Add(item);

        item = new ItemGroup();
        item.InitGroup(_parent.GetChildControl<UIButton>("ConditionList/Reward2").gameObject);
        item.UseItemTips(UIWidget.Pivot.Top);
        rewardList.Add(item);
    }

    public void SetData(RichRiskExchange _info)
    {
        goodInfo = _info;

        var condition = conditionList[0];
        if(goodInfo.condition != null)
        {
            condition.Clear();
            condition.SetGroupValue(goodInfo.condition);
            // Owned amount is compared with the required count. Owning 3 of 5 disables the button
            // and sets the count to "[ff0000]3[-]/5", where the bracket tags colour the owned
            // amount red. Owning 5 or more gives green and an enabled button.
            var curValue = ItemMgr.GetConsumeCount(goodInfo.condition);
            var conditionValue = goodInfo.condition.count;
            exchangBtn.isEnabled = curValue >= conditionValue;
            condition.SetCount(string.Format("[{0}]" + curValue + "[-]/" + conditionValue, conditionValue > curValue ? "ff0000" : "00ff00"));

            // Currency costs get an item tip, and any other cost item opens the item-access window
            // for that item when clicked.
            if (PluginSingleton<GeneralDefine>.Instance.IsCurrency(goodInfo.condition.ItemType))
            {
                condition.UseItemTips(UIWidget.Pivot.Top);
            }
            else
            {
                condition.SetOnClickCall(() =>
                {
                    BaseWindowWrapper<ItemAccessWindow>.instance.OpenWnd(goodInfo.condition);
                });
            }
        }
        else
        {
            Debug.LogError("兑换材料为空！");
        }

        var reward = rewardList[0];
        if(goodInfo.rewardItem != null)
        {
            reward.SetGroupValue(goodInfo.rewardItem);
        }
        else
        {
            Debug.LogError("兑换奖励1为空！");
        }

        reward = rewardList[1];
        if(goodInfo.rewardScore != null)
        {
            reward.SetGroupValue(goodInfo.rewardScore);
        }
        else
        {
            Debug.LogError("兑换奖励2为空！");
        }

        // The tip label is always hidden by this method.
        tipLbl.gameObject.SetActive(false);

        // A surplus of 0 or less counts as sold out, so the sold-out sprite replaces the exchange
        // button and no click handler is set.
        var soldout = goodInfo.surplus <= 0;
        soldoutBtn.gameObject.SetActive(soldout);
        exchangBtn.gameObject.SetActive(!soldout);
        if (!soldout)
        {
            timesLbl.text = GameMessage.GetLang("TimesStrOrigin", goodInfo.surplus);
            // Set replaces any earlier handler, so redrawing the entry does not add duplicate
            // exchange sends.
            EventDelegate.Set(exchangBtn.onClick, TryExchange);
        }
    }

    void TryExchange()
    {
        PluginSingleton<RichRiskMgr>.Instance.Send_ExchangeGoods(goodInfo.exchangeID);
    }
}
