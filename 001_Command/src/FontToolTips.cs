/*
 * Keeps one tooltip object under the window manager, built from the FontTips prefab in the
 * constructor and again on a later ShowTips if it is still missing. Showing sets the text,
 * activates the tip, fades its alpha in from 0 and moves it to the parent's position; a null
 * parent fades it out and deactivates it once the fade ends.
 */
using UnityEngine;

/// <summary>
/// Singleton text tooltip: one label of lines beside the pressed widget. A null parent fades it
/// out. Windows may write tipsLabel directly (e.g. a recovery countdown through its
/// UpdateCallBack) while it shows.
/// </summary>
public class FontToolTips : Singleton<FontToolTips>
{
    GameObject fontTip = null;
    UISprite tipsBg = null;
    public UILabelEx tipsLabel = null;
    TweenAlpha tweenTip = null;

    public FontToolTips()
    {
        InitWidget();
    }

    public void ShowTips(GameObject _parent, UIWidget.Pivot _pivot = UIWidget.Pivot.Bottom, params string[] _lines)
    {
        // Lines are joined with newlines; a null array gives empty text, which leaves the label's
        // previous text in place.
        ShowTips(_parent, _lines == null ? string.Empty : string.Join("\n", _lines), _pivot);
    }

    public void ShowTips(GameObject _parent, string _text, UIWidget.Pivot _pivot)
    {
        if (fontTip == null)
            InitWidget();
        if (fontTip == null)
            return;
        if (_parent == null)
        {
            tweenTip = TweenAlpha.Begin(fontTip, 0.15f, 0f);
            EventDelegate.Add(tweenTip.onFinished, HideGameObject);
            return;
        }

        if (!string.IsNullOrEmpty(_text))
            tipsLabel.text = _text;
        fontTip.SetActive(true);
        tweenTip = TweenAlpha.Begin(fontTip, 0.15f, 1f);
        // Removing the hide callback keeps an earlier fade-out on the same tween from deactivating
        // the tip after it is shown again.
        EventDelegate.Remove(tweenTip.onFinished, HideGameObject);
        tweenTip.from = 0;
        tipsBg.pivot = _pivot;
        fontTip.transform.position = _parent.transform.position;
    }

    private void InitWidget()
    {
        // Without the window manager nothing is built, so fontTip stays null and ShowTips does
        // nothing.
        if (WindowManager.Instance == null)
            return;
        GameObject _assetPrefab = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>("FontTips.prefab");
        if (_assetPrefab == null)
            return;
        fontTip = NGUITools.AddChild(WindowManager.Instance.gameObject, _assetPrefab);
        tipsBg = fontTip.GetChildControl<UISprite>("Spt_MainBg");
        tipsLabel = fontTip.GetChildControl<UILabelEx>("Spt_MainBg/Lbl_Tips");
        fontTip.SetActive(false);
    }

    void HideGameObject()
    {
        fontTip.SetActive(false);
    }
}
