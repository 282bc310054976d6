/*
 * Edits the guild description. The input is filled from the guild info on open, checked when it
 * loses focus, and sent to the server on confirm unless the last check stored an error. The 16/38
 * reply handler and the Launch.OnClickReturn close hook exist only between OnPreOpen and
 * OnPreClose, and a successful reply shows a notice and closes the window.
 */
using UnityEngine;
using c2g;

public class GuildChangeDescWindow : BaseWindowWrapper<GuildChangeDescWindow>
{
    private UIButton buttonClose;
    private UIButton buttonConfirm;

    private UIInput iptDesc;
    private UIEventTrigger iptDescEvent;

    string nameError = string.Empty;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        buttonClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        EventDelegate.Add(buttonClose.onClick, DoClose);
        buttonConfirm = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
        EventDelegate.Add(buttonConfirm.onClick, Confirm);

        iptDesc = uiPrefab.GetChildControl<UIInput>("Spt_EdgeMiddle");
        EventDelegate.Add(iptDesc.onChange, InputDesc);
        iptDescEvent = NGUITools.AddMissingComponent<UIEventTrigger>(iptDesc);
        EventDelegate.Add(iptDescEvent.onDeselect, CheckDesc);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(16, 38, OnChangeGuildDesc);
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        iptDesc.defaultText = string.Empty;
        iptDesc.value = PluginSingleton<GuildMgr>.Instance.guildInfo.desc;
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(16, 38, OnChangeGuildDesc);
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    void Confirm()
    {
        // nameError holds a language key and changes only in CheckDesc on deselect, so it reflects
        // the text as of the last focus loss.
        if (!string.IsNullOrEmpty(nameError))
        {
            GameMessage.ShowMessage(nameError);
        }
        else
        {
            PluginSingleton<GuildMgr>.Instance.Send_ChangeGuildDesc(iptDesc.value);
        }
    }
    void InputDesc()
    {
    }
    void CheckDesc()
    {
        string desc = iptDesc.value;
        nameError = string.Empty;
        // An empty text is too short, more than 45 characters is too long (46 fails), and only
        // text within range reaches the word filter.
        if (desc.Length == 0)
        {
            nameError = "GuildDescToShort";
        }
        else if (desc.Length > 45)
        {
            nameError = "GuildDescToLong";
        }
        else if (PluginSingleton<FilterWord>.Instance.CheckInvaild(desc))
        {
            nameError = "GuildDescError";
        }
        else
        {
            nameError = string.Empty;
        }
    }
    void OnChangeGuildDesc(CrystalNetClient.NetworkPacket _msg)
    {
        S_ChgGuildDesc.data data = _msg.GetPacketData<S_ChgGuildDesc.data>();
        // A failed reply does nothing, so the window stays open for another try.
        if (data.success)
        {
            GameMessage.ShowMessage("ChangeGuildDescSuccess");
            DoClose();
        }
    }
}
