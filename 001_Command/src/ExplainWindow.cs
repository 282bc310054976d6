/*
 * Shows a confirmation popup with a localized notice title and text. Accept asks the player detail
 * window to send its mail and then closes this popup; Cancel only closes it. The return-button
 * hook is added in OnPreOpen and removed in OnPreClose, so it acts only while the popup is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CrystalNetClient;
using c2g;

public class ExplainWindow : BaseWindowWrapper<ExplainWindow>
{
    UILabelEx Content;
    UILabelEx lab_Accept;
    UILabelEx lab_Cancel;
    UILabel title;

    public ExplainWindow()
    {
        
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Paired with the Remove in OnPreClose; without it, DoClose would stay subscribed after
        // closing.
        EventDelegate.Add(Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        EventDelegate.Remove(Launch.OnClickReturn, DoClose);
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        
    }

    UIButton Bt_Accept;
    UIButton Bt_Cancel;

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        Content = uiPrefab.GetChildControl<UILabelEx>("UISv_RankList/Panel/Lbl_Rule");
        lab_Accept = uiPrefab.GetChildControl<UILabelEx>("Grid_Btn/2Button_Accept/Lbl_Content");
        lab_Cancel = uiPrefab.GetChildControl<UILabelEx>("Grid_Btn/1Button_Cancel/Lbl_Content");
        title = uiPrefab.GetChildControl<UILabelEx>("Lbl_RuleTitle");
        Bt_Accept = uiPrefab.GetChildControl<UIButton>("Grid_Btn/2Button_Accept");
        Bt_Cancel = uiPrefab.GetChildControl<UIButton>("Grid_Btn/1Button_Cancel");

        // Set replaces any existing handlers, so running init again does not stack extra SendMail
        // calls.
        EventDelegate.Set(Bt_Accept.onClick, SendMail);
        EventDelegate.Set(Bt_Cancel.onClick, Close);

        //文本内容
        Content.text = GameMessage.GetLang("sendmailnotice").Replace("\\n", "\n");

        title.text = GameMessage.GetLang("sendmailnoticetitile");
    }

    public void SendMail()
    {
        // Relies on PlayerDetialWindow.instance holding the mail to send; this popup only
        // confirms.
        PlayerDetialWindow.instance.sendMail();
        DoClose();
    }
}
