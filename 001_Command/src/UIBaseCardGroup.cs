using UnityEngine;

/// <summary>
/// A card in a list or a team slot (the shared card prefab): portrait, quality frame, element,
/// level, stars and a check mark. card is the card shown, null for an empty slot.
/// </summary>
public class UIBaseCardGroup : UIGroup, CardGroupInterface
{
    public CardInfo card;

    public UISprite portraitSprite;
    public UISprite qualitySprite;
    public UISprite elementSprite;
    public UILabelEx levelLabel;
    public UISprite checkSprite;
    public UIProgressBar hpProgress;

    /// <summary>
    /// Spt_Star1 up to the most stars a card can have, under Container_Star.
    /// </summary>
    public GameObject[] stars = new GameObject[PluginSingleton<GeneralDefine>.Instance.MaxCardStarLevel];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        groupButton = NGUITools.AddMissingComponent<UIEventTrigger>(_parent);
        portraitSprite = _parent.GetChildControl<UISprite>("Spt_Portrait");
        qualitySprite = _parent.GetChildControl<UISprite>("Spt_Quality");
        elementSprite = _parent.GetChildControl<UISprite>("Spt_Element");
        levelLabel = _parent.GetChildControl<UILabelEx>("Lbl_Level");
        checkSprite = _parent.GetChildControl<UISprite>("Spt_Check");
        hpProgress = _parent.GetChildControl<UIProgressBar>("UIPrg_Hp");
        for (int i = 0; i < stars.Length; i++)
        {
            Transform star = _parent.transform.Find(string.Format("Container_Star/Spt_Star{0}", i + 1));
            stars[i] = star != null ? star.gameObject : null;
        }

        if (hpProgress != null)
        {
            hpProgress.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the card; null (or no argument) empties the slot.
    /// </summary>
    public virtual void SetCardGroupValue(CardInfo _card = null)
    {
        card = _card;
        if (_card == null || _card.cardData == null)
        {
            ClearGroup();
            return;
        }

        sid = _card.sId;
        if (portraitSprite != null)
        {
            portraitSprite.color = Color.white;
            RefIcon.SetSprite(portraitSprite, RefModel.GetModel(_card.cardData.ModelID).GetIconID());
        }
        RefIcon.SetSprite(qualitySprite, PluginSingleton<GeneralDefine>.Instance.GetCardQualityColor(_card.quality));
        RefIcon.SetSprite(elementSprite, PluginSingleton<GeneralDefine>.Instance.GetElementIcon(_card.cardData.ElementID));
        if (levelLabel != null)
        {
            levelLabel.text = "Lv." + _card.level;
        }
        SetStar(_card.starLevel);
    }

    /// <summary>
    /// In the tower the card also shows the life it has left there (cardHp of its full life);
    /// a card that has not fought there yet (cardHp below 0) shows no bar.
    /// </summary>
    public virtual void SetLevelTowerCardGroupValue(CardInfo _card)
    {
        if (hpProgress == null)
        {
            return;
        }
        bool show = _card != null && _card.cardHp >= 0;
        hpProgress.gameObject.SetActive(show);
        if (show)
        {
            float maxHp = _card.GetCardHp(TeamType.PlayerTeam);
            hpProgress.value = maxHp > 0 ? _card.cardHp / maxHp : 0f;
        }
    }

    /// <summary>
    /// The mark over the card (e.g. "SelectIcon" for a card in the team); empty hides it.
    /// </summary>
    public virtual void SetCheckSprite(string _iconID = "")
    {
        if (checkSprite == null)
        {
            return;
        }
        RefIcon.SetSprite(checkSprite, _iconID);
        checkSprite.gameObject.SetActive(!string.IsNullOrEmpty(_iconID));
    }

    /// <summary>
    /// Lights the first _star stars.
    /// </summary>
    public void SetStar(int _star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                stars[i].SetActive(i < _star);
            }
        }
    }

    /// <summary>
    /// Lights the first _star stars as plain stars, without the effect a newly gained star plays.
    /// </summary>
    public void SetStarNormal(int _star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                UIWidgetEffect.StopEffect(stars[i]);
            }
        }
        SetStar(_star);
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();
        card = null;
        if (portraitSprite != null)
        {
            portraitSprite.color = Color.white;
        }
        RefIcon.SetSprite(portraitSprite, string.Empty);
        RefIcon.SetSprite(qualitySprite, string.Empty);
        RefIcon.SetSprite(elementSprite, string.Empty);
        if (levelLabel != null)
        {
            levelLabel.text = string.Empty;
        }
        SetCheckSprite(string.Empty);
        SetStar(0);
        if (hpProgress != null)
        {
            hpProgress.gameObject.SetActive(false);
        }
    }
}
