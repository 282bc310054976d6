/*
 * A confirm dialog with two modes that share one prefab. The mine overload shows a guild TD mine's
 * name and icon and wires OK to OnBtnOkClick, which sends a help request for the stored mine and
 * tower. The text overload hides the mine row, shows a no-more-tip toggle and an optional hint,
 * and passes the toggle state to the caller's action. Each open rebinds OK with EventDelegate.Set,
 * so only the last mode's handler is live, while Cancel always just closes.
 */
using UnityEngine;

public class SystemTipWindow : BaseWindowWrapper<SystemTipWindow>
{
    private UIToggle tgeNotMoreTip;
    private UILabelEx tip, lblMineName, lblHint;
    private UISprite sptMineIcon;
    private UIButtonEx btnOk, btnCancel;


    private TDMineInfo mine;
    private int tower;



    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        tgeNotMoreTip = uiPrefab.GetChildControl<UIToggle>("Tge_NoMoreTip");
        tip = uiPrefab.GetChildControl<UILabelEx>("Lbl_Content");
        lblMineName = uiPrefab.GetChildControl<UILabelEx>("Lbl_MineName");
        lblHint = uiPrefab.GetChildControl<UILabelEx>("Lbl_Tip");
        sptMineIcon = uiPrefab.GetChildControl<UISprite>("Lbl_MineName/Spt_Icon");
        btnOk = uiPrefab.GetChildControl<UIButtonEx>("Grid_Btn/2Button_Accept");
        btnCancel = uiPrefab.GetChildControl<UIButtonEx>("Grid_Btn/1Button_Cancel");

        EventDelegate.Set(btnCancel.onClick, OnBtnCancelClick);
    }


    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }




    #region FUNCTION
    public void OpenWindow(TDMineInfo _mine, int _tower)
    {
        // A null mine leaves the window unopened and keeps the previous mine and tower.
        if (_mine == null) return;
        mine = _mine;
        tower = _tower;

        lblMineName.text = _mine.GetMineName();
        RefIcon.SetSprite(sptMineIcon, _mine.refTDMine.Icon);

        tip.text = GameMessage.GetLang("TD_Invite_Tip");
        lblMineName.gameObject.SetActive(true);
        tgeNotMoreTip.gameObject.SetActive(false);
        lblHint.gameObject.SetActive(false);

        EventDelegate.Set(btnOk.onClick, OnBtnOkClick);

        DoOpen();
    }

    
    public void OpenWindow( string content, System.Action<bool> onOk, string hint=null )
    {
        tip.text = content;
        lblMineName.gameObject.SetActive(false);
        tgeNotMoreTip.gameObject.SetActive(true);
        // Only null hides the hint; an empty string still shows an empty label.
        lblHint.gameObject.SetActive( hint != null );

        if (hint != null)
        {
            lblHint.text = hint;
        }

        EventDelegate.Set(btnOk.onClick, () => 
        {
            DoClose();
            // The toggle is read after DoClose, so onOk gets the value the user left it at.
            onOk( tgeNotMoreTip.value );
        });

        DoOpen();
    }
    #endregion


    #region MESSAGE HANDLE
    private void OnBtnOkClick()
    {
        if (mine == null) return;

        // send help action
        PluginSingleton<GuildTDMgr>.Instance.Send_C1220_GuildTD_Send_HelpInfo( mine.mineId, tower );

        // The invite state is saved and broadcast only when the mine is still in the manager's
        // current mine list; the help request above is sent either way.
        int index = PluginSingleton<GuildTDMgr>.Instance.tdMineInfos.IndexOf(mine);

        if (index != -1)
        {
            PluginSingleton<GuildTDMgr>.Instance.SaveInvitedMine(mine.mineId);           // save invited mine info

            WinMsg.SendMsg(WinMsgType.W2W_ChangeGuildTDInviteUIState);
        }

        DoClose();
    }

    private void OnBtnCancelClick()
    {
        DoClose();
    }
    #endregion
}
