/*
 * Shows a card portrait with a damage-bonus label, and opens the card's manual entry when clicked.
 * SetData must run after InitGroup, and PortraitClick uses the refCard that SetData stored.
 */
using core;
using UnityEngine;

public class BuffCardGroup : UIGroup
{
    private UISprite spt_Portrait;
    private UILabelEx lbl_Buff;

    private RefCard refCard;
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        spt_Portrait = _parent.GetChildControl<UISprite>("Spt_Portrait");
        groupButton = _parent.AddMissingComponent<UIEventTrigger>();
        lbl_Buff= _parent.GetChildControl<UILabelEx>("Lbl_Buff");
    }
    public void SetData(int _cardId,int _buff)
    {
        // A card id of 0 marks an empty slot, so the whole widget is hidden and nothing else is
        // set.
        parent.SetActive(_cardId!=0);


        if (_cardId == 0)
        {
            return;
        }

        refCard = RefCard.GetCardData(_cardId);

        if (refCard != null)
        {
            RefIcon.SetSprite(spt_Portrait, RefModel.GetModel(refCard.ModelID).GetIconID());
            // The localized Damage text is a format string whose first placeholder receives the
            // buff value.
            lbl_Buff.text = string.Format(GameMessage.GetLang("Damage"),_buff.ToString());
            EventDelegate.Add(groupButton.onClick, PortraitClick);
        }
    }

    public void PortraitClick()
    {
        CardManualData manualData = PluginSingleton<CardManualMgr>.Instance.GetCardManualData(refCard.ID);
        if (manualData != null)
        {
            CardManualDetailWindow.instance.OpenWindow(manualData, new CardManualData[]{ });
        }
    }
}
