using UnityEngine;

/// <summary>
/// The seal slot of the equipment screen (Tge_Signet): shows the seal the hero uses, or an empty
/// slot when the hero uses none. cellIndex is 7, after the six gear slots.
/// </summary>
public class EquipSignetSlot : UIGroup
{
    public UISprite sptIcon;

    public UISprite sptQuality;

    public UIToggle tge;

    public int cellIndex;

    public CardSignetInfo cardSignet;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        tge = _parent.GetComponent<UIToggle>();
        sptIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        sptQuality = _parent.GetChildControl<UISprite>("Spt_Quality");
    }

    /// <summary>
    /// Shows the hero's seal (useSignetRefId); null or a hero without a seal shows the slot empty.
    /// </summary>
    public void SetGroup(CardSignetInfo _cardSignet)
    {
        cardSignet = _cardSignet;
        RefSignet refData = _cardSignet != null && _cardSignet.useSignetRefId != 0 ? RefSignet.GetRef(_cardSignet.useSignetRefId, false) : null;
        if (refData == null)
        {
            sid = 0;
            RefIcon.SetSprite(sptIcon, string.Empty);
            RefIcon.SetSprite(sptQuality, string.Empty);
            return;
        }
        sid = refData.ID;
        RefIcon.SetSprite(sptIcon, refData.Icon);
        RefIcon.SetSprite(sptQuality, GeneralDefine.Instance.GetSignetQualityIcon((int)refData.Quality));
    }

    /// <summary>
    /// Turns the slot's toggle on or off (the seal cell is the chosen one).
    /// </summary>
    public void OnSelected(bool _isSelected)
    {
        if (tge != null)
        {
            tge.value = _isSelected;
        }
    }
}
