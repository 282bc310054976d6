/*
 * Wraps one slot of the equip card strip: the slot object, an inner scaleGO holding the card view,
 * and the card it currently shows. The list viewer calls Tick on every clip move, and that sets
 * the inner scale from the slot's distance to the mask centre. The viewer also adds or removes the
 * click handler as the selection changes, and ScrollToCenter springs the enclosing panel so this
 * slot sits in the middle.
 */
using UnityEngine;

/// <summary>
/// 卡牌组
/// </summary>
public class Equip_UICardGroup : ViewCardGroup
{
    public GameObject topCardView;
    public GameObject scaleGO;//缩放标记物体
    public Equip_CardListViewer equip_CardListViewer;

    public CardInfo card;
    public int idx;

    private UICenterOnChild center;
    private UIPanel panel;
    private UIButtonEx btnClick;

    public override void InitGroup(GameObject _parent)
    {
        topCardView = _parent;
        scaleGO = _parent.transform.FindChild("GameObject").gameObject;
        // The base group is built on scaleGO, so the card view shrinks and grows with it while
        // topCardView keeps its grid position.
        base.InitGroup(scaleGO);
        center = NGUITools.FindInParents<UICenterOnChild>(topCardView);
        panel = NGUITools.FindInParents<UIPanel>(topCardView);
    }

    public void SetCardGroup(CardInfo _card, BaseWindow _window)
    {
        SetCardGroupValue(_card, _window);
        // A null card clears the view and the stored card, making the slot empty for selection and
        // clicks.
        card = _card;
    }

    public void refeshScale()
    {
        float leftOffset = equip_CardListViewer.leftOffset;
        float centerX = equip_CardListViewer.centerX;

        var parent = this.topCardView.transform;
        float x = parent.localPosition.x + leftOffset;
        var toMaxScaleLength = 0.25f;
        var minScale = 0.7f;
        var maxScale = 0.95f;
        // Linear falloff from 0.95 at the centre, losing 0.25 over centerX-195 units, then clamped
        // to 0.7-0.95. Example: centerX 400 gives 0.25/205 per unit, so a slot 100 units off
        // centre scales to about 0.828, and one 205 or more units off scales to 0.7.
        var normalScale = 0.95f - toMaxScaleLength / (centerX - 195) * Mathf.Abs(x - centerX);//0.95f表示与中心点重合
        normalScale = Mathf.Clamp(normalScale, minScale, maxScale);//保证缩放最小，最大值
        scaleGO.transform.localScale = new Vector3(normalScale, normalScale);
    }
    public void Tick()
    {
        refeshScale();
    }
    /// <summary>
    /// 弹簧将当前CardGroup放到Mask中间
    /// </summary>
    public void ScrollToCenter()
    {
        // When a UICenterOnChild exists it is used only if enabled; a disabled one means no scroll
        // at all.
        if (center != null)
        {
            if (center.enabled)
            {
                this.center.CenterOn(this.topCardView.transform);
            }
        }
        else
        {
            if (panel == null) { return; }

            if (panel.clipping == UIDrawCall.Clipping.None) { return; }

            UIScrollView component = panel.GetComponent<UIScrollView>();

            // Offset that moves the panel so this slot lands at its origin; an axis the scroll
            // view can't move keeps the panel's current position.
            Vector3 constrainOffset1 = -panel.cachedTransform.InverseTransformPoint(this.topCardView.transform.position);
            if (!component.canMoveHorizontally)
            {
                constrainOffset1.x = panel.cachedTransform.localPosition.x;
            }
            if (!component.canMoveVertically)
            {
                constrainOffset1.y = panel.cachedTransform.localPosition.y;
            }

            SpringPanel.Begin(panel.cachedGameObject, constrainOffset1, 6f);
        }
    }

    public void RemoveOnClickEvent()
    {
        if (btnClick != null)
        {
            btnClick.onClick.Clear();
        }
    }

    public void AddOnClickEvent()
    {
        // EventDelegate.Set replaces earlier listeners, so repeated calls leave just one; the card
        // is read at click time, so it follows later SetCardGroup calls.
        btnClick = NGUITools.AddMissingComponent<UIButtonEx>(topCardView);
        EventDelegate.Set(btnClick.onClick, () =>
        {
            if (EquipWindow.onToggleCardDetail != null && card != null)
            {
                EquipWindow.onToggleCardDetail(card);
            }
        });
    }
}
