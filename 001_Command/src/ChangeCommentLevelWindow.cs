/*
 * Dialog for writing a note on a level. The player types into a length-limited input, the title
 * shows how many characters remain, and Confirm sends the text for currentLevel after a
 * word-filter check. The server reply handler is registered in OnPreOpen and removed in
 * OnPreClose, and only a Succeed result closes the dialog.
 */
using UnityEngine;
using c2g;
public class ChangeCommentLevelWindow : BaseWindowWrapper<ChangeCommentLevelWindow>
{
    UILabel lblTitle;
    UIButton btnClose;
    UIButton btnSure;
    UIInput input;

    public RefLevel currentLevel;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lblTitle = uiPrefab.GetChildControl<UILabel>("Lbl_Title");
        lblTitle.color = Color.white;
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Return");
        btnSure = uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
        input = uiPrefab.GetChildControl<UIInput>("Spt_EdgeMiddle");
        input.validation = UIInput.Validation.Custom;
        EventDelegate.Set(btnClose.onClick, OnReturn);
        EventDelegate.Set(btnSure.onClick, OnSureClick);
        EventDelegate.Set(input.onChange, OnInputChange);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();

        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(ProtoIndexs.OnWriteLevelNote, ProtoIndexs.Game2Client_S_WriteLevelNote, S1722_WriteLevelNote, false);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        input.value = string.Empty;
        RefreshRestCharacterNum();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(ProtoIndexs.OnWriteLevelNote, ProtoIndexs.Game2Client_S_WriteLevelNote, S1722_WriteLevelNote);
    }

    public void OpenWindow(RefLevel refLevel)
    {
        // A null level is ignored and the dialog stays closed.
        if (refLevel == null)
            return;

        currentLevel = refLevel;
       

        DoOpen();
    }

    void RefreshRestCharacterNum()
    {
        int Limit = input.characterLimit;
        // The remaining count uses the validated text. For example, a limit of 30 with 30
        // characters gives 0, drawn in RedColor; any other count is drawn in WhiteColor, and [-]
        // ends the color tag.
        int count =input.Validate(input.value).Length;
        string restNum = (Limit - count).ToString();
        restNum = string.Format("{0}{1}[-]", Limit - count == 0 ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor, restNum);
        lblTitle.text = GameMessage.GetLang("RestCharacterNum", restNum);
    }

    void OnSureClick()
    {
        // Text rejected by FilterWord shows a notice, and nothing is sent.
        if (PluginSingleton<FilterWord>.Instance.CheckInvaild(input.value, false))
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$namenotpass"), MessageWindowType.Notice);
            return;
        }
        PluginSingleton<LevelMgr>.Instance.Send_C1722_WriteLevelNote(currentLevel.LevelID, input.value);

    }

    void OnInputChange()
    {
        // Confirm is enabled only while the input is non-empty.
        btnSure.isEnabled = input.value != string.Empty;
        RefreshRestCharacterNum();
    }

    private void S1722_WriteLevelNote(CrystalNetClient.NetworkPacket _msg)
    {
        c2g.S_WriteLevelNote.data data = _msg.GetPacketData<c2g.S_WriteLevelNote.data>();

        // Other results leave the dialog open.
        if (data.result == core.ProtoEnum.WriteLevelNoteResult.Succeed)
        {
            DoClose(); 
        }
    }
}
