/*
 * Drives a gold purchase window. The exchange button calls PlayerInforMgr.DoSacrifice, and
 * OnSacrifice, a network handler, reads each result: it plays a model animation, recomputes the
 * labels through RefreshWnd and queues a floating tip. Handlers, the per-frame Update hook and the
 * return-key close are attached in OnPreOpen and detached in OnPreClose, so they live only while
 * the window is open. Update releases one queued tip per interval. ShowTip clones a hidden
 * template into a lazily made parent, which OnClose destroys along with the queue and the model
 * preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyGoldWindow : BaseWindowWrapper<BuyGoldWindow>
{
    public enum TipType
    {
        Normal = 0,
        Critical = 1
    }

    /// <summary>
    /// Queued tip data. The gold and multiplier values are already turned into display strings by
    /// ValueToTipString before a Tip is built, so ShowTip only assigns text.
    /// </summary>
    public class Tip
    {
        public string goldCount;
        public string criticalTimes;
        public TipType tipType;

        public Tip(TipType _tipType, string _goldCount, string _criticalTimes = "")
        {
            this.tipType = _tipType;
            this.goldCount = _goldCount;
            this.criticalTimes = _criticalTimes;
        }
    }

    private const int defAnimIdx = 1;
    private UIButton btnClose;
    private UIButton btnOpenBox;
    private UILabelEx lblGold;
    private UILabelEx lblCrystal;
    private UILabelEx lblleftTimes;
    private ModelPreview avatarPreview;
    private UITexture avatar;
    private GameObject tipParent;
    private GameObject normalTip;
    private GameObject criticalTip;
    /// <summary>
    /// Seconds between two tips leaving the queue. currentTime counts down toward the next allowed
    /// tip and can go negative while the queue is empty.
    /// </summary>
    private float intervalTime = 0.5f;
    private float currentTime;
    /// <summary>
    /// First-in, first-out queue, filled by OnSacrifice through AddTips and emptied by Update or
    /// ClearTipImmediate.
    /// </summary>
    private List<Tip> tips = new List<Tip>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        this.btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Out");
        EventDelegate.Set(this.btnClose.onClick, Close);

        this.btnOpenBox = uiPrefab.GetChildControl<UIButton>("Btn_Exchange");
        EventDelegate.Set(this.btnOpenBox.onClick, PluginSingleton<PlayerInforMgr>.Instance.DoSacrifice);

        this.lblGold = uiPrefab.GetChildControl<UILabelEx>("Lbl_Gold");
        this.lblCrystal = uiPrefab.GetChildControl<UILabelEx>("Lbl_Crystal");
        this.lblleftTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");

        this.avatar = uiPrefab.GetChildControl<UITexture>("Spt_BossAvater");
        // Texture and material are cleared so nothing shows until RefreshWnd attaches a model
        // preview to this UITexture.
        this.avatar.mainTexture = null;
        this.avatar.material = null;

        // Both tip labels are templates only: they stay inactive, and ShowTip clones them and
        // reuses their local position for each copy.
        this.normalTip = uiPrefab.GetChildControl<Transform>("Lbl_NormalTip").gameObject;
        this.normalTip.SetActive(false);

        this.criticalTip = uiPrefab.GetChildControl<Transform>("Lbl_CriticalTip").gameObject;
        this.criticalTip.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 116, OnLoadSacrificeList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 7, OnPlayerVipChange);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 114, OnSacrifice);
        WinMsg.RegisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);

        // Update runs only while the window is open. It is added here and removed in OnPreClose,
        // so each Add needs its matching Remove.
        EventDelegate.Add(WindowManager.Instance.onUpdate, Update);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 7, OnPlayerVipChange);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 114, OnSacrifice);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 116, OnLoadSacrificeList);
        WinMsg.UnregisterMsg(WinMsgType.UpdateActivityCount, OnUpdateActivityCount);

        EventDelegate.Remove(WindowManager.Instance.onUpdate, Update);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        RefreshWnd();
        WinMsg.SendMsg(WinMsgType.GUIDE_FOCUS_WINDOW, new object[]
        {
            "BuyGold"
        });
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Destroys the tip parent with all live copies and drops queued tips, so nothing pops up
        // on the next open. The preview is destroyed and nulled so that RefreshWnd builds a new
        // one.
        this.ClearTipImmediate();
        ModelPreviewManager.Instance.DestroyModelPreview(this.avatarPreview, this.avatar.gameObject, this.avatar);
        this.avatarPreview = null;
    }

    public void Update()
    {
        // The timer keeps falling even when the queue is empty, so after an idle spell the first
        // new tip shows on the next frame. Three tips queued at once appear at about 0, 0.5 and
        // 1.0 seconds.
        this.currentTime -= RealTime.deltaTime;

        if (this.tips.Count > 0 && this.currentTime <= 0f)
        {
            Tip currentTip = this.tips[0];
            this.ShowTip(currentTip);
            this.currentTime = this.intervalTime;
            this.tips.RemoveAt(0);
        }
    }

    private void RefreshWnd()
    {
        // Gain and cost are looked up for the next purchase: with BuyGoldTimes at 4, num is 5 for
        // both lookups.
        int num = PluginSingleton<ActivityMgr>.Instance.BuyGoldTimes + 1;
        // Integer division drops the remainder: a factor value of 25000 gives 2, and 9999 gives 0.
        int value = RefFactor.GetRefFactor("BuyGoldFactor").Value / 10000;
        int tempGold = RefSacrificeInfo.GetGetSacrificeTotalGain(num, 1);
        // Gold shown is the table gain plus team level × factor. For example, gain 1000, level 30
        // and factor 2 give 1060, which is doubled to 2120 when goldChestOpen is 1 and
        // DoubleDropOpen is true.
        int num3 = tempGold + PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel * value;
        num3 = PluginSingleton<ActivityMgr>.Instance.doubleDropData.goldChestOpen == 1 && PluginSingleton<ActivityMgr>.Instance.DoubleDropOpen ? (num3 * 2) : num3;
        this.lblGold.text = num3.ToString();

        int leftTimes = PluginSingleton<ActivityMgr>.Instance.SurplusBuyGoldTimes;
        int totalTimes = PluginSingleton<PlayerInforMgr>.Instance.GetVipInfo().MaxSacrificeCount;

        // NGUI color tags: the remaining count is red when none are left and uses the other color
        // otherwise, followed by the VIP maximum.
        if (leftTimes == 0)
        {
            this.lblleftTimes.text = $"[ff0000]{leftTimes}[-]/{totalTimes}";
        }
        else
        {
            this.lblleftTimes.text = $"[fff000]{leftTimes}[-]/{totalTimes}";
        }
        this.lblCrystal.text = RefSacrificeInfo.GetSacrificeTotalCost(num, 1).ToString();

        // The preview is built once per open and reused by later refreshes. If the card lookup
        // returns null, the avatar stays empty.
        if (this.avatarPreview == null)
        {
            RefCard refItem = RefCard.GetCardData(410001);

            if (refItem != null)
            {
                this.avatarPreview = ModelPreviewManager.Instance.CreateModelPreview(refItem, avatar, null, false, false, false, null);
            }
        }
    }

    private void ShowTip(Tip _tip)
    {
        // The parent is created on the first tip and kept until ClearTipImmediate destroys it, so
        // all live tips can be removed in one call.
        if (this.tipParent == null)
        {
            this.tipParent = NGUITools.AddChild(uiPrefab);
            this.tipParent.name = "TipParent";
        }

        GameObject showTip = null;
        float maxDelay = 0f;

        switch (_tip.tipType)
        {
            case TipType.Normal:
                showTip = NGUITools.AddChild(this.tipParent, this.normalTip);
                showTip.transform.localPosition = this.normalTip.transform.localPosition;

                UILabelEx lblNormalTip = showTip.GetComponent<UILabelEx>();
                lblNormalTip.text = _tip.goldCount;
                break;
            case TipType.Critical:
                showTip = NGUITools.AddChild(this.tipParent, this.criticalTip);
                showTip.transform.localPosition = this.normalTip.transform.localPosition;

                UILabelEx lblTimes = showTip.GetChildControl<UILabelEx>("Spt_More/Lbl_Time");
                UILabelEx lblCriticalTip = showTip.GetComponent<UILabelEx>();

                lblCriticalTip.text = _tip.goldCount;
                lblTimes.text = _tip.criticalTimes;
                break;
        }

        // Copies start inactive because their templates are, so each is activated before its
        // tweens are reset and started.
        showTip.SetActive(true);
        showTip.ResetTween(true);
        showTip.BeginTween(true, true);

        // Lifetime is the longest delay + duration among all tweeners, inactive ones included.
        // Tweens of 0.2+0.5 and 0+0.6 give 0.7 seconds before the copy is destroyed; with no
        // tweeners it is 0.
        List<UITweener> tweenLists = new List<UITweener>(showTip.GetComponentsInChildren<UITweener>(true));

        foreach (var tween in tweenLists)
        {
            float tweenTime = tween.delay + tween.duration;
            maxDelay = Mathf.Max(maxDelay, tweenTime);
        }
        showTip.Destroy(maxDelay);
    }

    private void AddTips(params Tip[] _tips)
    {
        // Null or empty arguments add nothing to the queue.
        if (_tips == null || _tips.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < _tips.Length; i++)
        {
            tips.Add(_tips[i]);
        }
    }

    private void ClearTipImmediate()
    {
        if (null != this.tipParent)
        {
            this.tipParent.DestroyImmediate();
        }
        this.tips.Clear();
    }

    private void OnPlayerVipChange(CrystalNetClient.NetworkPacket _msg)
    {
        RefreshWnd();
    }

    private void OnSacrifice(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_Sacrifice.data sacrificeData = _msg.GetPacketData<c2g.S_Sacrifice.data>();

        // Only an OK result changes anything; any other result leaves the labels and the queue as
        // they were.
        if (sacrificeData.res == core.ProtoEnum.GeneralErrorResult.OK)
        {
            // isCritical selects both the animation name passed to the preview and whether the
            // multiplier string goes into the tip.
            bool isCritical = sacrificeData.sacrificeInfo.isCritical == 1;

            string animName = isCritical ? "UI_BuyGold_More" : "UI_BuyGold_Less";

            if (this.avatarPreview != null)
            {
                this.avatarPreview.PlayerDesignatedAnim(1, WrapMode.Once, animName);
            }
            // The refresh runs before queuing, so the labels already show the next purchase's gain
            // and cost while tips play.
            this.RefreshWnd();

            string tempGoldString = ValueToTipString(sacrificeData.sacrificeInfo.goldCount);

            if (isCritical == false)
            {
                this.AddTips(new Tip(TipType.Normal, tempGoldString));
            }
            else
            {
                string tempCriticalString = ValueToTipString(sacrificeData.sacrificeInfo.criticalTimes);
                this.AddTips(new Tip(TipType.Critical, tempGoldString, tempCriticalString));
            }
        }
    }

    private void OnLoadSacrificeList(CrystalNetClient.NetworkPacket _msg)
    {
        this.RefreshWnd();
    }

    private string ValueToTipString(int _value)
    {
        // Zero or negative values give an empty string, so such a tip shows no text.
        if (_value <= 0)
        {
            return string.Empty;
        }
        // Each decimal digit gets its own format slot preceded by "jb": 305 builds
        // "jb{0}jb{1}jb{2}" with '3', '0', '5' and returns "jb3jb0jb5".
        char[] chars = _value.ToString().ToCharArray();
        object[] args = new object[chars.Length];
        string format = string.Empty;

        for (int i = 0; i < chars.Length; i++)
        {
            format += ("jb{" + i + "}");
            args[i] = chars[i];
        }
        return string.Format(format, args);
    }

    /// <summary>
    /// Any activity-count message recomputes counts and prices; the payload is ignored, as in the
    /// other refresh handlers.
    /// </summary>
    private void OnUpdateActivityCount(params object[] _objs)
    {
        this.RefreshWnd();
    }
}
