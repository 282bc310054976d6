/*
 * Reward-list card slot: clicking it opens the card manual detail window when a manual entry
 * exists for the card's ID. The rare-card effect starts and stops on the slot's parent.
 */
using UnityEngine;

public class RewardCardGroup : UIBaseCardGroup
{
    public override void SetCardGroupValue(CardInfo _card)
    {
        base.SetCardGroupValue(_card);
        this.SetOnClickCall(delegate 
        {
            CardManualData mData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(_card.cardData.ID);
            if (mData != null)
                BaseWindowWrapper<CardManualDetailWindow>.instance.OpenWindow(mData);
        }, false);
    }

    public void PlayRareCardEffect(BaseWindow window)
    {
        UIWidgetEffect.BeginEffect(window, "UI_Card_TopArticle", parent, false);
    }
    public void StopRareCardEffect()
    {
        UIWidgetEffect.StopEffect(parent);
    }



}
