/*
 * Shows one tutorial step at a time. StartTeach clears the previous step, then does one of three
 * things: shows a typed dialogue line with an optional character model, highlights a combat
 * control for the player to press, or plays the closing fade. It then opens the window. Closing
 * goes through the CloseTeachWindow message, which is registered while the window is open and sent
 * by the background click or the highlighted control. For dialogue, the first background click
 * completes the typing and a later click closes the step.
 */
using System;
using UnityEngine;

public class TeachWindow : BaseWindowWrapper<TeachWindow>
{
	const float ClickWaitTime = 1.0f;
	const string PlayerName = "player"; //player

	/// <summary>
	/// The step being shown; each click handler checks its command so that it acts only for its own
	/// step type.
	/// </summary>
	RefTeach curTeach;

	TypewriterEffect writer;

	UILabelEx lblPlayerName;
	UILabelEx lblPlayerTalk;
	UILabelEx lblBossName;
	UILabelEx lblBossTalk;
	UIEventTrigger bgEvent;
	UISprite sptBg;
	GameObject endBgGo;
	TweenAlpha endBgTween;

	ModelPreview preview;
	UITexture roleLeft;
	UITexture roleRight;

	float lastClickTime = Time.time;


	protected override void OnOpen()
	{
		base.OnOpen();
		InitMsg();
	}

	protected override void OnClose()
	{
		base.OnClose();
		ClearMsg();
	}

	#region 注册消息
	public void InitMsg()
	{
		Send.RegisterMsg(SendType.CloseTeachWindow, OnCloseTeachWindow);
	}
	public void ClearMsg()
	{
		Send.UnregisterMsg(SendType.CloseTeachWindow, OnCloseTeachWindow);
	}
	#endregion

	protected override void OnInitUIControlLogic()
	{
		lblPlayerName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Talk/Lbl_RoleName");
		lblPlayerTalk = uiPrefab.GetChildControl<UILabelEx>("Lbl_Talk");

		lblBossName = uiPrefab.GetChildControl<UILabelEx>("Lbl_BossTalk/Lbl_BossName");
		lblBossTalk = uiPrefab.GetChildControl<UILabelEx>("Lbl_BossTalk");
		bgEvent = uiPrefab.GetChildControl<Transform>("Spt_Bg").AddMissingComponent<UIEventTrigger>();
        sptBg = uiPrefab.GetChildControl<UISprite>("Spt_Bg");
		endBgGo = uiPrefab.GetChildControl<Transform>("Spt_EndBg").gameObject;
		endBgTween = uiPrefab.GetChildControl<TweenAlpha>("Spt_EndBg");

		endBgGo.SetActive(false);
		endBgTween.enabled = false;

		lblPlayerTalk.gameObject.SetActive(false);
		lblBossTalk.gameObject.SetActive(false);

		roleLeft = uiPrefab.GetChildControl<UITexture>("Texture_Role1");
		roleRight = uiPrefab.GetChildControl<UITexture>("Texture_Role2");

		roleRight.enabled = false;
		roleLeft.enabled = false;
	}

	void OnTeachClick()
	{
		if(curTeach == null)
		{
			return;
		}

		if(curTeach.TeachCommand != TeachCommand.OnWindowOpen)
		{
			return;
		}

		// Clicks within ClickWaitTime seconds of lastClickTime are dropped.
		if(Time.time - lastClickTime < ClickWaitTime)
		{
			Debug.LogError("点击过快");
			return;
		}

		Send.SendMsg(SendType.CloseTeachWindow, curTeach.ID);
	}

	void OnBgClick()
	{
		if(curTeach == null)
		{
			return;
		}

		if(curTeach.TeachCommand != TeachCommand.DialogueMsg)
		{
			return;
		}

		// While text is still typing, a click only completes it and removes the effect, so the
		// next click is the one that closes.
		if(writer != null && writer.isActive)
		{
			writer.Finish();
			writer.Destroy();
			return;
		}

		Send.SendMsg(SendType.CloseTeachWindow, curTeach.ID);
	}

	public void StartTeach(RefTeach refTeach)
	{
		endBgGo.SetActive(false);
		endBgTween.enabled = false;

		lblPlayerTalk.gameObject.SetActive(false);
		lblBossTalk.gameObject.SetActive(false);

        sptBg.gameObject.SetActive(false);

		// The previous step's model preview is destroyed and both role textures are cleared before
		// the new step sets them up.
		ModelPreviewManager.Instance.DestroyModelPreview(preview, null, null);
		preview = null;

		roleLeft.mainTexture = roleRight.mainTexture = null;
		roleLeft.gameObject.SetActive(false);
		roleRight.gameObject.SetActive(false);

		switch(refTeach.TeachCommand)
		{
			case TeachCommand.DialogueMsg:
        		{
        			sptBg.gameObject.SetActive(true);
        			// The parameter is a format string in which {0} is the selected name and {1}
        			// the created player name. It yields "speaker：text", and the full-width colon
        			// is tried before the ASCII one.
        			string _msg = string.Format(refTeach.GetCommandParam(),
        				Singleton<TeachMgr>.Instance.selectName,
        				PluginSingleton<PlayerInforMgr>.Instance.creatName);
        			char split = '：';
        			if(!_msg.Contains(split.ToString()))
        			{
        				if(_msg.Contains(':'.ToString()))
        				{
        					split = ':';
        				}
        				else
        				{
        					Debug.LogError(_msg + " no contain ':' ");
        				}
        			}

        			// Example: "Guide：Hi;Tap here" gives the name "Guide" and the text "Hi" and
        			// "Tap here" on two lines, since each semicolon becomes a line break.
        			string[] sayMsg = _msg.Split(split); //成员：对话内容
        			string[] _msgs = sayMsg[1].Split(';');
        			_msg = string.Join("\r\n", _msgs);

        			// Both name labels and both talk labels get the same text; only the label
        			// chosen below is shown.
        			lblPlayerName.text = sayMsg[0];
        			lblBossName.text = sayMsg[0];
        			lblPlayerTalk.text = _msg;
        			lblBossTalk.text = _msg;

        			UITexture tex = null;
        			UILabelEx label = null;
        			RefCard card = null;
                    // Picks the side, portrait source and label. LeftCard shows the selected card,
                    // the image types show the step's TalkCard, and NoImage or any other type
                    // shows only the left label.
                    switch (refTeach.DialogueType)
        			{
        				case DialogueType.LeftCard:
        					tex = roleLeft;
        					card = RefCard.GetCardData(Singleton<TeachMgr>.Instance.selectCard);
        					label = lblPlayerTalk;
        					break;
        				case DialogueType.LeftImage:
        					tex = roleLeft;
        					card = RefCard.GetCardData(refTeach.TalkCard);
        					label = lblPlayerTalk;
        					break;
        				case DialogueType.RightImage:
        					tex = roleRight;
        					card = RefCard.GetCardData(refTeach.TalkCard);
        					label = lblBossTalk;
        					break;
        				case DialogueType.NoImage:
        					label = lblPlayerTalk;
        					break;
        				default:
        					label = lblPlayerTalk;
        					break;
        			}
        			label.gameObject.SetActive(true);
        			// Reuses an existing typewriter on the label or adds one, typing 25 characters
        			// a second.
        			writer = label.AddMissingComponent<TypewriterEffect>();
        			writer.charsPerSecond = 25;
        			writer.keepFullDimensions = true;

					EventDelegate.Set(bgEvent.onClick, OnBgClick);

        			// A model is built only when both a texture and a card are set, and it is
        			// scaled to 80 percent.
        			if(tex != null && card != null)
        			{
						preview = ModelPreviewManager.Instance.CreateModelPreview(card, tex);
						preview.standPoint.transform.localScale *= 0.8f;
        			}
        		}
				break;
			case TeachCommand.OnWindowOpen:
        		{
        			sptBg.gameObject.SetActive(true);
        			// Int32.Parse throws if the parameter is not numeric. The value picks the
        			// combat control: 0 is the first click, 1 is auto battle (which also sends the
        			// auto-battle message), and 2 to 4 are skill views 1 to 3.
        			int _windowId = System.Int32.Parse(refTeach.GetCommandParam());
        			GameObject go = null;
        			switch(_windowId) //一个窗口，几种引导
        			{
        				case 0:
        					go = CombatWindow.instance.firstClick;
        					OpenTeach(CombatWindow.instance.firstClick, OnTeachClick);
        					break;
        				case 1:
							Send.SendMsg(SendType.CombatAutoBattle);
        					go = CombatWindow.instance.autoCombat.gameObject;
        					OpenTeach(CombatWindow.instance.autoCombat.gameObject, OnTeachClick);
        					break;
        				case 2:
        					go = CombatWindow.instance.skillView[1].parent;
        					OpenTeach(CombatWindow.instance.skillView[1].parent, OnTeachClick);
        					break;
        				case 3:
        					go = CombatWindow.instance.skillView[2].parent;
        					OpenTeach(CombatWindow.instance.skillView[2].parent, OnTeachClick);
        					break;
        				case 4:
        					go = CombatWindow.instance.skillView[3].parent;
        					OpenTeach(CombatWindow.instance.skillView[3].parent, OnTeachClick);
        					break;
        			}
        			UINormalEffect.BeginEffect(this, "UI_GuideCircle", go);
        		}
				break;
			case TeachCommand.OnTeachFinish:
        		{
        			endBgGo.SetActive(true);
        			endBgTween.enabled = true;
        			endBgTween.ResetToBeginning();
        		}
				break;
		}

		curTeach = refTeach;

		DoOpen();
	}

	void OnCloseTeachWindow(object[] _objs)
	{
		DoClose();
	}

	public void OpenTeach(GameObject _object, EventDelegate.Callback _callback)
	{
		// Gives the target its own panel five depth levels above this window, so it draws over the
		// teach background. Both click handlers are one-shot, and FinishGuideClick runs before the
		// step callback.
		var overlay = _object.AddMissingComponent<DialogueGuideComponent>();
		overlay.panel = _object.AddMissingComponent<UIPanel>();
		overlay.panel.sortingOrder = overlay.panel.depth = this.Depth + 5;
		overlay.ForceRebuildPanel();
        EventDelegate.Add(overlay.onClick, overlay.FinishGuideClick, true);
        EventDelegate.Add(overlay.onClick, _callback, true);
	}

}
