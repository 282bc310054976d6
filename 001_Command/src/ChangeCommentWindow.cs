/*
 * Lets the player write a comment on one statue slot. OpenWindow stores the type and slot, the
 * write-reply handler is registered from pre-open until pre-close, and OnOpen clears the input.
 * Confirm checks the text against the word filter and sends it. An OK reply asks RankDataMgr for
 * the note list again and closes the window.
 */
using c2g;
using core;
using UnityEngine;

public class ChangeCommentWindow : BaseWindowWrapper<ChangeCommentWindow>
{
    // data
    private DTStatueType type;
    private int slot;

    // references
    private UILabel lblTitle;
    private UIButton btnClose;
    private UIButton btnSure;
    private UIInput input;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        lblTitle = this.uiPrefab.GetChildControl<UILabel>("Container_BG/Lbl_Title");
        btnClose = this.uiPrefab.GetChildControl<UIButton>("Btn_Return");
        btnSure = this.uiPrefab.GetChildControl<UIButton>("Btn_Confirm");
        input = this.uiPrefab.GetChildControl<UIInput>("Spt_EdgeMiddle");
        input.validation = UIInput.Validation.RussianLover;

        EventDelegate.Set(btnClose.onClick, OnReturn);
        EventDelegate.Set(btnSure.onClick, OnSureClick);
        EventDelegate.Set(input.onChange, OnInputChange);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x17, 0x19, S1719_WriteStatueNote);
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
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x17, 0x19, S1719_WriteStatueNote);
    }

    public void OpenWindow(DTStatueType _type, int _slot)
    {
        type = _type;
        slot = _slot;

        DoOpen();
    }

    void OnSureClick()
    {
        // Text the filter rejects shows a notice and is not sent.
        if (PluginSingleton<FilterWord>.Instance.CheckInvaild(input.value, false))
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("$namenotpass"), MessageWindowType.MWT_ConfirmChoice);
            return;
        }

        Singleton<RankDataMgr>.Instance.Send_WriteStatueNote(type, slot, input.value);
    }

    void OnInputChange()
    {
        // Confirm stays disabled while the input is empty.
        btnSure.isEnabled = input.value != string.Empty;
        RefreshRestCharacterNum();
    }

    void RefreshRestCharacterNum()
    {
        // Shows how many characters remain after validation: a limit of 50 with "abc" gives 47 in
        // white, and 0 turns red. The trailing "[-]" ends the color.
        var total = input.characterLimit;
        var num = input.Validate(input.value).Length;

        var str = (total - num).ToString();
        str = string.Format("{0}{1}[-]", (total - num == 0 ? PluginSingleton<GeneralDefine>.Instance.RedColor : PluginSingleton<GeneralDefine>.Instance.WhiteColor), str);

        lblTitle.text = GameMessage.GetLang("RestCharacterNum", str);
    }

    #region net
    void S1719_WriteStatueNote(CrystalNetClient.NetworkPacket _packet)
    {
        var data = _packet.GetPacketData<S_WriteStatueNote.data>();

        if (data.eResult == core.ProtoEnum.WrtieStatueNoteResult.WSNR_OK)
        {
            // Querying again lets an open CommentWindow refresh through its own list handler.
            Singleton<RankDataMgr>.Instance.Send_QueryStatueNoteList(type, slot);
            DoClose();
        }
    }

    #endregion

}
