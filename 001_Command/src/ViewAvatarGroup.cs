/*
 * Shows one card as a level label, a name label, a row of lit stars and a 3D model preview under a
 * fixed anchor point. InitGroup binds the widgets by child path and must run before
 * SetCardGroupValue, which fills them from a CardInfo or, when given null, resets everything
 * through ClearGroup.
 */
using UnityEngine;

public class ViewAvatarGroup : UIGroup
{
    public UILabelEx cardLevel;
    public UILabelEx cardName;
    public UIGrid gridStar;
    public Transform avatarPoint;

    public ModelPreview preview;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        cardLevel = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Lv");
        cardName = UnityEngineExtends.GetChildControl<UILabelEx>(_parent, "Lbl_Name");
        gridStar = UnityEngineExtends.GetChildControl<UIGrid>(_parent, "UIGrid_Star");
        avatarPoint = UnityEngineExtends.GetChildControl<Transform>(_parent, "Point_Avatar");
    }

    /// <summary>
    /// The sid is written before the null check, so an empty slot ends with sid 0 as well as
    /// cleared widgets; _sorting is passed through to the preview.
    /// </summary>
    public void SetCardGroupValue(CardInfo _card, int _sorting = 0)
    {
        this.sid = _card != null ? _card.sId : 0;
        if (_card == null)
        {
            ClearGroup();
            return;
        }

        this.cardLevel.text = GameMessage.GetLang("*CardLevel") + _card.level;
        this.cardName.text = _card.cardData.GetName();
        // The first starLevel children of the grid are shown and the rest hidden, so starLevel
        // must lie between zero and the grid's child count.
        for (int i = 0; i != _card.starLevel; i++)
        {
            gridStar.transform.GetChild(i).gameObject.SetActive(true);
        }
        for (int i = _card.starLevel; i != gridStar.transform.childCount; i++)
        {
            gridStar.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Asks the NGUI grid to lay out its children again, because the set of active star
        // children has just changed.
        gridStar.repositionNow = true;
        ShowModel(_card.cardData, _sorting);
    }

    /// <summary>
    /// When the card's model has no RefModel entry, no preview is made and the parent's click and
    /// drag handlers keep whatever they held before.
    /// </summary>
    void ShowModel(RefCard _card, int _sorting = 0)
    {
        RefModel model = RefModel.GetModel(_card.ModelID);
        if (model != null)
        {
            NGUIModelPreview modelPreview = NGUIModelPreview.CreatePreview(_card, model.MainPreviewSize, avatarPoint, _sorting, true, true);

            UIEventListener.Get(this.parent).onClick = modelPreview.ClickAvatar;
            UIEventListener.Get(this.parent).onDrag = modelPreview.DragAvatar;
        }
    }
    void ClearModel()
    {
        NGUIModelPreview.DestroyPreview(avatarPoint);
    }
    protected override void ClearGroup()
    {
        base.ClearGroup();

        this.cardLevel.text = string.Empty;
        this.cardName.text = string.Empty;
        for (int i = 0; i != gridStar.transform.childCount; i++)
        {
            gridStar.transform.GetChild(i).gameObject.SetActive(false);
        }
        ClearModel();
    }

}
