/*
 * Shows a rename dialog for one guardian: OnSetPetAndOpen stores the target and opens the dialog,
 * Confirm checks the typed name locally and sends a rename request, and the (17,163) reply closes
 * the dialog on success or shows the result name on failure. The reply handler is bound only
 * between OnPreOpen and OnPreClose, and the first close also completes guide group 84.
 */
using UnityEngine;

public class UpgradeGuardianNameWindow : BaseWindowWrapper<UpgradeGuardianNameWindow>
{
    private UIButton buttonCancel;
    private UIButton buttonConfirm;
	private UIInput iptNewName;

    GuardianInfo gInfo;
	protected override void OnInitUIControlLogic ()
	{
        base.OnInitUIControlLogic();
        buttonCancel = uiPrefab.GetChildControl<UIButton>("Btn_Cancel");
        EventDelegate.Set(buttonCancel.onClick, new EventDelegate.Callback(DoClose));
        buttonConfirm = uiPrefab.GetChildControl<UIButton>("Btn_Sure");
        EventDelegate.Set(buttonConfirm.onClick, new EventDelegate.Callback(Confirm));

        iptNewName = uiPrefab.GetChildControl<UIInput>("Ipt_NewName");
    }



	protected override void OnPreOpen ()
	{
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(17, 163, OnChangeGuardianName);
        // The input starts empty on every opening.
        iptNewName.value = string.Empty;
	}

	protected override void OnPreClose ()
	{
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(17, 163, OnChangeGuardianName);
        // On the first close while guide 84 is unfinished, the ChangeName unlock message is sent
        // and the guide group is marked finished, so later closes skip this.
        if (!Singleton<GameGuideMgr>.Instance.AlreadyGuide(84))
        {
            WinMsg.SendMsg(WinMsgType.FUNCTION_UNLOCK, new object[] { UnlockType.ChangeName.ToString() });
            Singleton<GameGuideMgr>.Instance.FinishGuideGroup(84, true);
        }
    }

    public void OnSetPetAndOpen(GuardianInfo _gInfo)
    {
        gInfo = _gInfo;
        DoOpen();
    }

    private void Confirm()
    {
		string newName = iptNewName.value;
        // Checks run in order: same as GuardianMgr.curGuardianInfo's name, empty, longer than 15
        // UTF-16 characters, then the word filter; the first failure shows its notice and stops.
        if (newName.Equals(PluginSingleton<GuardianMgr>.Instance.curGuardianInfo.name))
        {

            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nameequal"), MessageWindowType.ALERT);
            return;
        }
        if (newName.Length == 0)
		{

            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nameempty"), MessageWindowType.ALERT);
			return;
		}
		if (newName.Length > 15)
		{
         
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$nametolong"), MessageWindowType.ALERT);
			return;
		}
		if (PluginSingleton<FilterWord>.Instance.CheckInvaild(newName, false))
		{
          
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$namenotpass"), MessageWindowType.ALERT);
			return;
		}
		// Sends the request with the stored guardian's sid; the dialog stays open until the reply
		// arrives.
		PluginSingleton<GuardianMgr>.Instance.Send_ChangeGuardianName(gInfo.data.sid, newName);
    }


    private void OnChangeGuardianName(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_RenameGuardian.data info = _msg.GetPacketData<c2g.S_RenameGuardian.data>();
        if(info.result == core.ProtoEnum.SettingResult.SUCCESS)
        {
            GameMessage.ShowMessage("ChangeGuardianNameSuccess");
            DoClose();
        }
        else
        {
            // On failure the result enum's name is passed to ShowMessage, and the dialog stays
            // open for another attempt.
            GameMessage.ShowMessage(info.result.ToString());
        }
    }
}
