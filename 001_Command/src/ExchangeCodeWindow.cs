/*
 * Lets the player type a gift code, sends it to the server and shows the server's answer as a
 * fading tip. While the window is open it listens for reply packets with ids 11 and 1 and closes
 * on the return action. OnPreClose removes both hooks, so replies that arrive after closing are
 * not handled here. The input field's change event keeps cdkey in step with the typed text, and
 * OnExchange sends whatever cdkey holds at click time.
 */
using System.Collections.Generic;
using UnityEngine;
using c2g;
using CrystalNetClient;

public class ExchangeCodeWindow : BaseWindowWrapper<ExchangeCodeWindow>
{
    UIButton btnOK;
    UIInputEx exchangeNum;

    string cdkey;

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // The handler is registered here and removed in OnPreClose with the same ids, so only an
        // open window reacts to exchange replies.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(11, 1, OnExchangeResult, false);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();        
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(11, 1, OnExchangeResult);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        btnOK = uiPrefab.GetChildControl<UIButton>("Btn_OK");
        exchangeNum = uiPrefab.GetChildControl<UIInputEx>("Ipt_Input");
       
        EventDelegate.Set(btnOK.onClick, OnExchange);
        EventDelegate.Set(exchangeNum.onChange, InputExchangeNum);
    }

    private void OnExchange()
    {
        // A code that is empty or was never typed is caught locally with a warning tip, and no
        // packet is sent.
        if (string.IsNullOrEmpty(cdkey) == true)
        {
            BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeWhite"));
            return;
        }
        Launch.session.Send(make_C0b01_GiftExchange.Make(cdkey));
    }

    private void InputExchangeNum()
    {
        cdkey = exchangeNum.value;
    }

    private void OnExchangeResult(NetworkPacket _msg)
    {
        var result = _msg.GetPacketData<S_GiftExchange.data>();
        // Result 0 closes the window before showing the success tip; any value without a case,
        // such as 1, shows nothing and leaves the window open.
        int talkType = (int)result.ret;
        switch(talkType)
        {
            case 0:
                BaseWindowWrapper<ExchangeCodeWindow>.Close();
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeSuccess"));
                break;
            case 2:
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeWrong"));
                break;
            case 3:
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeAgain"));
                break;
            case 4:
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeNoActivite"));
                break;
            case 5:
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeOverTime"));
                break;
            case 6:
                BaseWindowWrapper<CenterTipsWindow>.instance.AddFadeTips(Color.white, GameMessage.GetLang("WaringExchangeFinish"));
                break;
        }
    }
}
