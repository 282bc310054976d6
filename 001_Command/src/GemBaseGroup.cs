using UnityEngine;

/// <summary>
/// A gem in a gem list: its icon, name and level. gem is the gem shown, null when empty; card is
/// the card the list is for.
/// </summary>
public class GemBaseGroup : UIGroup
{
    public GemInfo gem;
    public CardInfo card;

    public UISprite gemIcon;
    public UILabelEx gemName;
    public UILabelEx gemLevel;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        gemIcon = _parent.GetChildControl<UISprite>("Spt_Icon");
        gemName = _parent.GetChildControl<UILabelEx>("Lbl_Name");
        gemLevel = _parent.GetChildControl<UILabelEx>("Lbl_Level");
    }

    public virtual void SetGroup(GemInfo _gem, CardInfo _card = null)
    {
        gem = _gem;
        card = _card;
        if (_gem == null || _gem.refData == null)
        {
            ClearGroup();
            return;
        }
        sid = _gem.gemSid;
        RefIcon.SetSprite(gemIcon, _gem.refData.Icon);
        if (gemName != null)
        {
            gemName.text = _gem.refData.GetName();
        }
        if (gemLevel != null)
        {
            gemLevel.text = "Lv." + _gem.Level;
        }
    }

    /// <summary>
    /// Empties the group.
    /// </summary>
    public void SetGroup()
    {
        SetGroup(null, null);
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        RefIcon.SetSprite(gemIcon, string.Empty);
        if (gemName != null)
        {
            gemName.text = string.Empty;
        }
        if (gemLevel != null)
        {
            gemLevel.text = string.Empty;
        }
    }
}
