/*
 * Renames the guild after local checks and a crystal-cost confirmation. Confirm rejects, in order,
 * the current name, an empty name, a length outside 2 to the configured GuildNameLength, and a
 * name the word filter flags. It then checks the crystal cost and sends the request only after the
 * prompt is confirmed. Replies arrive on 16/42, which is registered only while the window is open;
 * result 1 closes the window with a success notice.
 */
using UnityEngine;
using c2g;
using core;

public class GuildChangeNameWindow : BaseWindowWrapper<GuildChangeNameWindow>
{
	private UIButton buttonCancel;
	private UIButton buttonConfirm;
    private UIInput iptNewName;
    private UILabel tipLabel;


    protected override void OnInitUIControlLogic()
	{

		base.OnInitUIControlLogic ();
        buttonCancel = uiPrefab.GetChildControl<UIButton>("Btn_Cancel");
        EventDelegate.Set(buttonCancel.onClick, DoClose);
		buttonConfirm = uiPrefab.GetChildControl<UIButton> ("Btn_Sure");
		EventDelegate.Set(buttonConfirm.onClick, Confirm);

        iptNewName = uiPrefab.GetChildControl<UIInput>("Ipt_NewName");
        tipLabel = uiPrefab.GetChildControl<UILabel>("Lbl_Tip");
	}


    protected override void OnPreOpen() {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(
        16, 42, OnChangeGuildName);
        iptNewName.value = string.Empty;
        tipLabel.text = GameMessage.GetLang("ChangeGuildNameCost", PluginSingleton<GeneralDefine>.Instance.ChangeGuildNameCost);
    }
	
	protected override void OnPreClose() {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler
            (16, 42, OnChangeGuildName);
	}





	//-----------------------UI-------------------------
	void Confirm()
	{
		string name = iptNewName.value;
        // The maximum length comes from RefGeneral, with 0 when the key is absent; e.g. a limit of
        // 8 accepts names of 2 to 8 characters.
        int length = RefGeneral.GetIntValue("GuildNameLength", 0);

        if (name.Equals((PluginSingleton<GuildMgr>.Instance.guildInfo as Guild).name))
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nameequal"), MessageWindowType.IconTips);
            return;
        }
        if (name.Length == 0)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nameempty"), MessageWindowType.IconTips);
            return;
        }
        if (length < name.Length || name.Length < 2 )
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nametolong"), MessageWindowType.IconTips);
            return;
        }
        if (PluginSingleton<FilterWord>.Instance.CheckInvaild(name))
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$namenotpass"), MessageWindowType.IconTips);
			return;
		}

        // When CheckConsumeCrystal returns false, Confirm stops before any prompt.
        if(!PluginSingleton<PlayerInforMgr>.Instance.CheckConsumeCrystal(PluginSingleton<GeneralDefine>.Instance.ChangeGuildNameCost, true))
        {
            return;
        }

        // The delegate captures name, so edits made while the prompt is open do not change what is
        // sent.
        BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(
              GameMessage.GetLang("ChangeGuildNameTip", PluginSingleton<GeneralDefine>.Instance.ChangeGuildNameCost)
              , delegate
              {
                  PluginSingleton<GuildMgr>.Instance.Send_ChangeGuildName(name);
              }, UnityEngineExtends.DoNothing, false);
	}

    void OnChangeGuildName(CrystalNetClient.NetworkPacket _msg)
    {
        S_ChgGuildName.data data = _msg.GetPacketData<S_ChgGuildName.data>();
        if ((int)data.result == 1)
        {
            GameMessage.ShowMessage("ChangeGuildNameSuccess");
            DoClose();
        }
        else
        {
            // Any other result is shown through its ToString text as the message.
            GameMessage.ShowMessage(data.result.ToString());
        }
    }
}
