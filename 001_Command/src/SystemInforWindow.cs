/*
 * Shows one mail from MailMgr's cached list: sender, title and body, plus a "more" button when the
 * body is taller than its viewport. Opening registers a handler for server message (2, 50); when
 * its mail id matches, it marks the mail picked up, and it closes the window either way. Closing
 * unregisters that handler and, if the mail is still not picked up, sends a pickup request. When
 * both Facebook flags are on, the OK button sends or receives energy for mails that carry a
 * Facebook id.
 */
using c2g;
using System.Collections.Generic;
using UnityEngine;

public class SystemInforWindow : BaseWindowWrapper<SystemInforWindow>
{
	UILabelEx title;
	UILabelEx lblSendName;
	UILabelEx messageContent;

	UIScrollView scrollView;
	UIScrollBar scrollBar;
	UIPanel panel;

	UIButton btnMore;
    UIButton sure;

    /// <summary>
    /// Id of the shown mail, used in every request and to match pickup replies.
    /// </summary>
    long sid;
    /// <summary>
    /// Whether pickup is done; it stops OnClose and OnSureClick from requesting it again.
    /// </summary>
    bool isPickUp;
    MailInfo mailInfo;

	protected override void OnPreOpen()
	{
		base.OnPreOpen();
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
		// Starts each mail scrolled to the top.
		scrollView.ResetPosition();
        ProtolHandler.Instance.RegisterHandler(2, 50, OnPickUpMail, false);
	}

	protected override void OnClose()
	{
		base.OnClose();

        // The handler is gone before the pickup request below, so its reply no longer reaches this
        // window.
        ProtolHandler.Instance.UnregisterHandler(2, 50, OnPickUpMail);

        if (!isPickUp)
        {
            MailMgr.Instance.Send_PickUpMail(sid);
        }
	}

	protected override void OnInitUIControlLogic()
	{
		title = uiPrefab.GetChildControl<UILabelEx>("Lbl_Title");
        messageContent = uiPrefab.GetChildControl<UILabelEx>("UISv_Info/Panel/Lbl_Information");
        lblSendName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Addressor");

        scrollView = uiPrefab.GetChildControl<UIScrollView>("UISv_Info/Panel");
		panel = uiPrefab.GetChildControl<UIPanel>("UISv_Info/Panel");
		btnMore = uiPrefab.GetChildControl<UIButton>("UISv_Info/Btn_More");
		scrollBar = uiPrefab.GetChildControl<UIScrollBar>("UISv_Info/ScrollBar");
		subUIPanels.Add(panel);
        
		EventDelegate.Add(btnMore.onClick, OnMoreClick);

		// The OK button is looked up only under these flags; SetData and OnSureClick test the same
		// flags before touching it.
		if (VersionMgr.Instance.enFaceBook && VersionMgr.Instance.enFacebookFriend)
		{
            sure = uiPrefab.GetChildControl<UIButton>("Btn_OK");
            EventDelegate.Set(sure.onClick, OnSureClick);
		}
	}

    public void SetData(long _sid, bool _isPickUp)
    {
        sid = _sid;
        isPickUp = _isPickUp;

        mailInfo = MailMgr.Instance.mailInfoList[_sid];
        lblSendName.text = mailInfo.senderName;
        title.text = mailInfo.title;
        messageContent.text = mailInfo.messageContent;
        // The "more" button is shown only when the body label is taller than the visible panel.
        btnMore.gameObject.SetActive(panel.height < messageContent.height);
   
        if (VersionMgr.Instance.enFaceBook && VersionMgr.Instance.enFacebookFriend)
        {
            sure.gameObject.SetActive(mailInfo.facebookID != null);
        }  
    }

	void OnSureClick()
	{
        if (VersionMgr.Instance.enFaceBook && VersionMgr.Instance.enFacebookFriend)
        {
            if (mailInfo.facebookID != null)
            {
                // isRecvEnergy decides whether the mail's energy is received or sent back.
                if (mailInfo.isRecvEnergy)
                {
                    Debug.Log("make_C1309_FacebookMailRecvEnergy" + sid);
                    Launch.session.Send(make_C1309_FacebookMailRecvEnergy.Make(sid));
                }
                else
                {
                    Debug.Log("make_C1308_FacebookMailSendEnergy" + sid);
                    Launch.session.Send(make_C1308_FacebookMailSendEnergy.Make(sid));
                }
            }
        }

        // When not picked up, the window stays open until OnPickUpMail gets the reply; otherwise
        // it closes at once.
        if (!isPickUp)
        {
            MailMgr.Instance.Send_PickUpMail(sid);
        }
        else
        {
            DoClose();
        }
    }

    void OnPickUpMail(CrystalNetClient.NetworkPacket _packet)
    {
		S_PickUpMail.data _msg = _packet.GetPacketData<S_PickUpMail.data>();
        // A reply for another mail still closes the window but leaves isPickUp unchanged.
        if (_msg.sId == sid)
        {
            isPickUp = true;
        }
        DoClose();
    }

    void OnMoreClick()
	{
		// Scrolls down by one viewport fraction, e.g. a panel 200 tall over a body 800 tall adds
		// 0.25, capped at 1.
		float value = scrollBar.value + panel.height / messageContent.height;
        scrollBar.value = Mathf.Min(value, 1);
    }
}
