using UnityEngine;

/// <summary>
/// Singleton tooltip for an item, skill or buff: an icon, a name, a sub title and a description,
/// placed beside the widget that was pressed. HideToolTips fades it out (windows hook it to
/// their release and drag events).
/// </summary>
public class ItemToolTips : Singleton<ItemToolTips>
{
    GameObject itemTip = null;
    UISprite tipsBg = null;
    UISprite sptIcon = null;
    UISprite sptQuality = null;
    UISprite sptElement = null;
    UILabel lblName = null;
    UILabel lblSub = null;
    UILabel lblDesc = null;
    UILabel lblInfo = null;
    TweenAlpha tweenTip = null;

    public void ShowItemTips(GameObject _parent, UIWidget.Pivot _pivot, RewardStruct _item)
    {
        if (_item == null)
        {
            ShowItemTips(_parent, _pivot, string.Empty, string.Empty, string.Empty, string.Empty);
            return;
        }
        string icon = _item.uniformData != null ? _item.uniformData.IconID : string.Empty;
        string desc = _item.uniformData != null ? RefUniformItem.GetItemName(_item.ItemType, _item.ItemID) : string.Empty;
        ShowItemTips(_parent, _pivot, icon, _item.itemName, GameMessage.GetLang("Own") + ":" + _item.count, desc);
        SetQuality(_item.quality);
    }

    /// <summary>
    /// The same tip with its icon given by icon table id.
    /// </summary>
    public void ShowItemTips(GameObject _parent, UIWidget.Pivot _pivot, int _iconId, string _name, string _sub, string _desc)
    {
        ShowItemTips(_parent, _pivot, string.Empty, _name, _sub, _desc);
        if (_parent != null && sptIcon != null)
        {
            RefIcon.SetSprite(sptIcon, _iconId);
        }
    }

    /// <summary>
    /// A null _parent hides the tip.
    /// </summary>
    public void ShowItemTips(GameObject _parent, UIWidget.Pivot _pivot, string _icon, string _name, string _sub, string _desc)
    {
        if (itemTip == null)
            InitWidget();
        if (itemTip == null)
            return;
        if (_parent == null)
        {
            HideToolTips();
            return;
        }

        lblName.text = _name;
        lblSub.text = _sub;
        lblDesc.text = _desc;
        lblInfo.text = string.Empty;
        sptIcon.spriteName = _icon;
        sptElement.gameObject.SetActive(false);
        sptQuality.gameObject.SetActive(false);

        itemTip.SetActive(true);
        tweenTip = TweenAlpha.Begin(itemTip, 0.15f, 1f);
        EventDelegate.Remove(tweenTip.onFinished, HideGameObject);
        tweenTip.from = 0;

        // The tip's pivot corner is put on the pressed widget.
        tipsBg.pivot = _pivot;
        itemTip.transform.position = _parent.transform.position;
    }

    public void HideToolTips()
    {
        if (itemTip == null || !itemTip.activeSelf)
            return;
        tweenTip = TweenAlpha.Begin(itemTip, 0.15f, 0f);
        EventDelegate.Add(tweenTip.onFinished, HideGameObject);
    }

    /// <summary>
    /// Shows the element mark of a card (after ShowItemTips).
    /// </summary>
    public void SetElement(ElementType _element)
    {
        if (sptElement == null)
            return;
        sptElement.gameObject.SetActive(_element != ElementType.None);
        sptElement.spriteName = "Element_" + _element;
    }

    /// <summary>
    /// Shows a quality frame (after ShowItemTips); 0 shows none.
    /// </summary>
    public void SetQuality(int _quality)
    {
        if (sptQuality == null)
            return;
        sptQuality.gameObject.SetActive(_quality != 0);
        sptQuality.spriteName = "Quality_" + _quality;
    }

    /// <summary>
    /// An extra line under the description (after ShowItemTips).
    /// </summary>
    public void SetInfo(string _info)
    {
        if (lblInfo == null)
            return;
        lblInfo.text = _info;
    }

    private void InitWidget()
    {
        GameObject _assetPrefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("ItemTips.prefab");
        if (_assetPrefab == null)
            return;
        itemTip = NGUITools.AddChild(WindowManager.Instance.gameObject, _assetPrefab);
        tipsBg = itemTip.GetChildControl<UISprite>("Spt_MainBg");
        sptIcon = itemTip.GetChildControl<UISprite>("Spt_MainBg/Spt_Icon");
        sptQuality = itemTip.GetChildControl<UISprite>("Spt_MainBg/Spt_Quality");
        sptElement = itemTip.GetChildControl<UISprite>("Spt_MainBg/Spt_Element");
        lblName = itemTip.GetChildControl<UILabel>("Spt_MainBg/Lbl_Name");
        lblSub = itemTip.GetChildControl<UILabel>("Spt_MainBg/Lbl_Sub");
        lblDesc = itemTip.GetChildControl<UILabel>("Spt_MainBg/Lbl_Desc");
        lblInfo = itemTip.GetChildControl<UILabel>("Spt_MainBg/Lbl_Info");
        itemTip.SetActive(false);
    }

    void HideGameObject()
    {
        itemTip.SetActive(false);
    }
}
