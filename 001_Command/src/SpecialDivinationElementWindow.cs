/*
 * Runs the draw screen for one element pool, chosen by LotteryMgr.elementType; only the values 1
 * to 4 are handled. While the window is open it listens for the draw info and draw result packets
 * and for item updates. On open, OnUpdateItem fills the price labels, and then RefreshDrawCrads
 * binds the draw buttons, background material and effect for the current element. A successful
 * draw result opens DivinationResultWindow. An info packet that arrives while the element pool is
 * closed shows an expiry prompt instead.
 */
using UnityEngine;
using core;
using System;
using c2g;

public class SpecialDivinationElementWindow : BaseWindowWrapper<SpecialDivinationElementWindow>
{

    private UIButton drawOnce;

    private UIButton drawTen;

    private UILabelEx oncePrice;

    private UILabelEx tenPrice;

    private UITexture elementTexture;
    /**
   * 初始化UI窗口
  */
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        drawOnce = uiPrefab.GetChildControl<UIButton>("Btn_DrawOnce");
        drawTen = uiPrefab.GetChildControl<UIButton>("Btn_DrawTen");
        oncePrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_SpendOne");
        tenPrice = uiPrefab.GetChildControl<UILabelEx>("Lbl_SpendTen");
        elementTexture = uiPrefab.GetChildControl<UITexture>("Texture_Element");
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Both packet handlers and the item message are registered here and unregistered in
        // OnPreClose, so they fire only while the window is open.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_INFO, OnGetDrawCardInfo);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_BY_MCID, OnGetDrawCardResult);
        WinMsg.RegisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        BaseWindowWrapper<PlayerResourceBarWindow>.instance.SwitchWindow(ToggleWindow.SpecialLottery);
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        // Called with null because OnUpdateItem does not read its argument. It fills the prices
        // before RefreshDrawCrads binds the buttons.
        OnUpdateItem(null);
        RefreshDrawCrads();
    }

    protected override void OnPreClose()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_INFO, OnGetDrawCardInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(GeneralEnum.LogicSystemProtocol, (ushort)SC2G.S_DRAW_RANDOM_CARDS_BY_MCID, OnGetDrawCardResult);
        WinMsg.UnregisterMsg(WinMsgType.UpdateUniformItem, OnUpdateItem);
        base.OnPreClose();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Clearing the material and stopping the effect undo what RefreshDrawCrads set up, so the
        // next open with a different element starts from a bare texture.
        elementTexture.material = null;
        UIWidgetEffect.StopEffect(elementTexture.gameObject);
    }

    private void RefreshDrawCrads()
    {
        // The lookup key is "ElementBG0" followed by elementType, so type 2 gives "ElementBG02".
        // The value found for that key gets ".mat" appended before loading. If the load returns
        // null, the previous material is kept.
        Material mat = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<Material>(RefGeneral.GetStringValue("ElementBG0" + Singleton<LotteryMgr>.Instance.elementType, string.Empty) + ".mat");
        if (null != mat)
        {
            elementTexture.material = mat;
        }
        // EventDelegate.Set replaces any earlier listener, so switching elements between opens
        // never leaves two draw actions on one button. An elementType outside 1 to 4 changes
        // neither the buttons nor the effect.
        switch (Singleton<LotteryMgr>.Instance.elementType)
        {
            case 1:
                EventDelegate.Set(drawOnce.onClick, Singleton<LotteryMgr>.Instance.EarthDrawOnce);
                EventDelegate.Set(drawTen.onClick, Singleton<LotteryMgr>.Instance.EarthDrawTenTimes);
                UIWidgetEffect.BeginEffect(this, "UI_Elementearth", elementTexture.gameObject, true);
                break;
            case 2:
                EventDelegate.Set(drawOnce.onClick, Singleton<LotteryMgr>.Instance.WaterDrawOnce);
                EventDelegate.Set(drawTen.onClick, Singleton<LotteryMgr>.Instance.WaterDrawTenTimes);
                UIWidgetEffect.BeginEffect(this, "UI_Elementwater", elementTexture.gameObject, true);
                break;
            case 3:
                EventDelegate.Set(drawOnce.onClick, Singleton<LotteryMgr>.Instance.FireDrawOnce);
                EventDelegate.Set(drawTen.onClick, Singleton<LotteryMgr>.Instance.FireDrawTenTimes);
                UIWidgetEffect.BeginEffect(this, "UI_Elementfire", elementTexture.gameObject, true);
                break;
            case 4:
                EventDelegate.Set(drawOnce.onClick, Singleton<LotteryMgr>.Instance.WindDrawOnce);
                EventDelegate.Set(drawTen.onClick, Singleton<LotteryMgr>.Instance.WindDrawTenTimes);
                UIWidgetEffect.BeginEffect(this, "UI_Elementwind", elementTexture.gameObject, true);
                break;
        }
    }

    private void OnUpdateItem(object[] _objs)
    {
        // Prices are updated only while the element pool is open; otherwise the labels keep their
        // last text.
        if (Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            RefRandomCard random = BaseWindowWrapper<DivinationWindow>.instance.GetRandomElementCard();
            if (null == random)
            {
                return;
            }

            //免费时间结束了,可能有神谕额度
            var aliveTime = (int)(Singleton<LotteryMgr>.Instance.divinationData.elementCompleteTime - DateTime.Now).TotalSeconds;
            if (aliveTime <= 0)
            {
                // All free draws used: the "$freetimeout" text is shown, or nothing when the pool has
                // no free draws.
                if (Singleton<LotteryMgr>.Instance.divinationData.alreadyElementFree >= random.FreeTimes)
                {
                    oncePrice.text = random.FreeTimes != 0 ? "$freetimeout" : string.Empty;
                }
                else
                {
                    // Remaining free draws are shown as a fraction. With FreeTimes 3 and
                    // alreadyElementFree 1, timecount is 2 and the text is built from "2/3".
                    var timecount = random.FreeTimes - Singleton<LotteryMgr>.Instance.divinationData.alreadyElementFree;
                    var fraction = timecount + "/" + random.FreeTimes;
                    oncePrice.text = GameMessage.GetLang("$surplusfree", fraction);
                    oncePrice.color = Color.white;
                }

                //这个不是一次性的
                if (random.FreeTimes == 0)
                {
                    oncePrice.text = random.OneCost.ToString();
                    oncePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= random.OneCost ? Color.white : Color.red;
                }

            }
            else
            {
                // Before the countdown ends, the single draw always shows its crystal cost rather
                // than free-draw text.
                oncePrice.text = random.OneCost.ToString();
                oncePrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= random.OneCost ? Color.white : Color.red;
            }

            // The ten-draw price is set in every case, white when the player can afford it and red
            // otherwise.
            tenPrice.text = random.TenCost.ToString();
            tenPrice.color = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.crystal >= random.TenCost ? Color.white : Color.red;
        }
    }

    private void OnGetDrawCardInfo(CrystalNetClient.NetworkPacket _msg)
    {
        // The info packet triggers a prompt only when the element pool has closed, with OnReturn
        // as the prompt's callback.
        if (!Singleton<LotteryMgr>.Instance.divinationData.elementOpen)
        {
            BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("ActivityTimeOut"),
                   new EventDelegate.Callback(OnReturn), null);
        }
    }

    private void OnGetDrawCardResult(CrystalNetClient.NetworkPacket _msg)
    {
        var data = _msg.GetPacketData<S_DrawRandomCards.data>();
        var res = data.res;
        // Any result other than SUC is ignored here, so a failed draw leaves this window as it is.
        if (res == core.ProtoEnum.GeneralErrorResult.SUC)
        {
            WindowManager.Instance.OpenAndRecordAllOpen<DivinationResultWindow>(BaseWindowWrapper<DivinationResultWindow>.instance);
            BaseWindowWrapper<DivinationResultWindow>.instance.PlayEffect();
        }
    }
}
