/*
 * Runs tutorial guide steps and storyline dialogue in one window. BeginGuide or
 * BeginStroylineDialogue fills a queue of talks from the dialogue table, chooses which layers to
 * show, may pause game speed, and then opens the window. Once the window is open, PullTalk shows
 * the queued talks one at a time with a typewriter effect; a click while typing completes the
 * text, and a later click moves to the next talk. When the queue is empty the window closes and
 * sends the guide-end message. Holding the background for five real seconds offers to skip all
 * guides, and closing restores the game speed and releases the half-body preview.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogueGuideWindow : BaseWindowWrapper<DialogueGuideWindow>
{
    UIEventTrigger bgEvent;
    /// <summary>
    /// One queued line of dialogue: the speaker kind, a card ID (read only for DialogueType.Other),
    /// the language key of the text, and an optional UI prefab path for an extra tip.
    /// </summary>
    public class Talk
    {
        public DialogueType type;
        public int card;
        public string content;
        public string prefab;
        public Talk(DialogueType _type, int _model,string _content, string _prefab)
        {
            type = _type;
            card = _model;
            content = _content;
            prefab = _prefab;
        }
    }
    GameObject clickArea;

    private GameObject dialogue;
    private UILabelEx dialgueLabel;
    UILabelEx dialgueName;

    List<Talk> talkList = new List<Talk>();

    TypewriterEffect writer;
    ModelPreview halfPreview;
    UITexture avatar;
    int guideID;

    Talk currentTalk;

    /// <summary>
    /// Real seconds left while the background is held before the skip-all prompt appears; every
    /// press or release resets it to 5.
    /// </summary>
    float surplusTime = 5;
    /// <summary>
    /// Time scale saved just before a pause; OnClose restores it whether or not this opening
    /// paused, and it stays 1 until some opening pauses.
    /// </summary>
    float preGameSpeed = 1;
    Transform tipParent;
    GameObject otherTip;

    bool isPress;

    protected override void OnInitCfg()
    {
        base.OnInitCfg();
        recordOpen = false;
    }
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        dialgueLabel = uiPrefab.GetChildControl<UILabelEx>("Lbl_Dialogue");
        dialgueName = uiPrefab.GetChildControl<UILabelEx>("Lbl_Dialogue/Lbl_RoleName");
        avatar = uiPrefab.GetChildControl<UITexture>("Lbl_Dialogue/Tex_HalfTexture");
        bgEvent = NGUITools.AddMissingComponent<UIEventTrigger>(uiPrefab.GetChildControl<Transform>("Container").gameObject);
        UIEventListener.Get(bgEvent.gameObject).onPress = OnPressGuide;
        clickArea = uiPrefab.GetChildControl<Transform>("Container_ForceClick").gameObject;
        UIEventListener.Get(clickArea).onPress = OnPressGuide;
        dialogue = uiPrefab.GetChildControl<Transform>("Lbl_Dialogue").gameObject;
        tipParent = uiPrefab.GetChildControl<Transform>("OtherTip");
        // Zero masks select no open or close animation type for this window.
        uiWindow.openAnimTypeMask = 0;
        uiWindow.closeAnimTypeMask = 0;
        // Empties both labels so no old text shows before the first talk is pulled.
        ClearData();
    }
    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }
    protected override void OnOpen()
    {
        base.OnOpen();
        // CutDownPress runs on every window-manager update while open; OnClose removes it again.
        EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownPress);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
    }
    protected override void OnClose()
    {
        base.OnClose();
        ClearData();
        PauseControl.ChangeGameSpeed(preGameSpeed);
        // The preview is released and nulled, so the next opening creates a fresh model.
        ModelPreviewManager.Instance.DestroyModelPreview(halfPreview, null, avatar);
        halfPreview = null;
        EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownPress);
    }
    void OnPressGuide(GameObject go, bool press)
    {
        // onPress fires with true on press and false on release, so isPress tracks whether the
        // area is held, and each new hold starts a full 5 seconds.
        isPress = press;
        surplusTime = 5;
    }
    void CutDownPress()
    {
        if (surplusTime > 0 && isPress)
        {
            // With no current guide the countdown stays frozen, so a storyline dialogue never
            // offers skipping guides.
            if (Singleton<GameGuideMgr>.Instance.CurGuide == null)
            {
                return;
            }
            // RealTime.deltaTime keeps the countdown moving while the game time scale is 0 from a
            // paused step.
            surplusTime -= RealTime.deltaTime;
            if (surplusTime <= 0)
            {
                // Confirming runs FinishAllGuide; cancelling does nothing.
                BaseWindowWrapper<SystemPromptWindow>.instance.OpenAndShowTooltip(GameMessage.GetLang("IgonreAllGuide"),
                    Singleton<GameGuideMgr>.Instance.FinishAllGuide, UnityEngineExtends.DoNothing, false);
                // Clearing isPress makes the prompt appear once per hold; a new press is needed to
                // count again.
                isPress = false;
            }
        }
    }
    void PullTalk()
    {

        // While a writer exists, a click only finishes the typing; the next talk is pulled only
        // after FinishTalk has cleared writer.
        if (writer != null)
        {
            writer.Finish();
            return;
        }
        // The extra tip belongs to the previous talk and is removed before anything else is shown.
        if (otherTip != null)
        {
            otherTip.Destroy();
            otherTip = null;
        }

        // An empty queue ends the dialogue: close first, then report the end with the stored
        // guideID.
        if (talkList.Count == 0)
        {
            DoClose();
            WinMsg.SendMsg((WinMsgType)WinMsgDef.WMSG_GUIDE_END,guideID);
            return;
        }
        // Talks are taken in table order from the front of the queue.
        currentTalk = talkList[0];
        talkList.RemoveAt(0);
        RefCard data = null;
        string name = string.Empty;
        string nameColor = "[FFFFFF]";
        // Each speaker kind picks a name colour key and, except NullRole and Player, a card for
        // the portrait; Player gives a name but no model, so any current preview is removed below.
        switch (currentTalk.type)
        {
            case DialogueType.NullRole:
                break;
            case DialogueType.Leader:
                nameColor = RefGeneral.GetStringValue("LeaderTalkColor", "[FFFFFF]");
                // The leader is the card in the first slot of the normal team's battle record.
                data = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[0].cardData;
                break;
            case DialogueType.Player:
                nameColor = RefGeneral.GetStringValue("PlayerTalkColor", "[FFFFFF]");
                name = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
                break;
            case DialogueType.Other:
                nameColor = RefGeneral.GetStringValue("OtherTalkColor", "[FFFFFF]");
                data = RefCard.GetCardData(currentTalk.card);
                break;
            case DialogueType.Reserve:
                nameColor = RefGeneral.GetStringValue("ReserveTalkColor", "[FFFFFF]");
                // Uses the first reserve card, or card 5000 when the reserve list is empty.
                int reserve =  Singleton<GameGuideMgr>.Instance.ReserveCard.Count > 0 ? Singleton<GameGuideMgr>.Instance.ReserveCard[0] : 5000;
                data = RefCard.GetCardData(reserve);
                break;
            case DialogueType.Primary:
                nameColor = RefGeneral.GetStringValue("ReserveTalkColor", "[FFFFFF]");
                name = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.name;
                // A saved ID of 0 means no primary role was stored, so the leader card is used;
                // the shown name is still the player's name.
                int primary = LocalSave.GetInt("PrimaryRoleID");
                if (primary!=0)
                {
                    data = RefCard.GetCardData(primary);
                }
                else
                {
                    data = PluginSingleton<CardTeamMgr>.Instance.normalTeam.recordBattle[0].cardData;
                }
                break;
            default:
                Debug.LogError("default");
                break;
        }
        // An existing preview is kept only when its ID equals the new card's model ID; e.g.
        // preview 12 followed by a Player talk gives dataId 0, so the preview is destroyed.
        int previewId = halfPreview != null ? halfPreview.Id : 0;
        int dataId = data != null ? RefModel.GetModel(data.ModelID).ID : 0;
        if (previewId != 0 && previewId != dataId)
        {
            ModelPreviewManager.Instance.DestroyModelPreview(halfPreview, null, avatar);
            halfPreview = null;
        }
        if (data != null)
        {
            // A name already set (the player's name for Primary) takes priority over the card's
            // name.
            if (string.IsNullOrEmpty(name))
            {
                name = data.GetName();
            }
            if (halfPreview == null)
            {
                halfPreview = ModelPreviewManager.Instance.CreateModelPreview(data, avatar, null, false, false, false);
            }
        }
        // The prefab path gets ".prefab" appended; the tip is added only when both the asset and
        // the OtherTip parent exist.
        if (!string.IsNullOrEmpty(currentTalk.prefab))
        {
            GameObject tip = PluginSingleton<LocalAssetMgr>.Instance.Load_UIAsset<GameObject>(currentTalk.prefab + ".prefab");
            if (tip != null && tipParent != null)
            {
                otherTip = NGUITools.AddChild(tipParent.gameObject, tip);
            }
        }
        // The content is a language key, and the speaker name is passed as its format argument.
        dialgueLabel.text = GameMessage.GetLang(currentTalk.content, name);
        dialgueName.text = name.FormatColorString(nameColor);
        // AddMissingComponent reuses a leftover effect or adds a new one; text appears at 25
        // characters per second and keepFullDimensions sizes the label for the full text from the
        // start.
        writer = NGUITools.AddMissingComponent<TypewriterEffect>(dialgueLabel);
        writer.charsPerSecond = 25;
        writer.keepFullDimensions = true;
        // Set replaces the listeners instead of adding them, so calling PullTalk repeatedly never
        // stacks handlers.
        EventDelegate.Set(writer.onFinished, FinishTalk);
        EventDelegate.Set(bgEvent.onClick, PullTalk);
    }
    /// <summary>
    /// Runs when typing ends; removing the effect lets the next click pull a new talk.
    /// </summary>
    void FinishTalk()
    {
        writer.Destroy();
        writer = null;
    }
    /// <summary>
    /// Clicking the circled target ends the step at once, skipping any talks still queued.
    /// </summary>
    void FinishClick()
    {
        if (writer != null)
        {
            writer.Finish();
            writer.Destroy();
            writer = null;
        }
        DoClose();
        WinMsg.SendMsg((WinMsgType)WinMsgDef.WMSG_GUIDE_END, guideID);
    }

    /// <summary>
    /// Builds the queue from the row's parallel lists; where the card, type or tip list is shorter
    /// than DialogueList, 0, Leader and an empty path are used. A missing or empty row returns
    /// before the queue is cleared.
    /// </summary>
    void DilogueData(int _dialogueID)
    {
        var dialogue = RefDialogue.GetDialogue(_dialogueID);
        if (dialogue == null || dialogue.DialogueList.Count == 0)
        {
            return;
        }
        talkList.Clear();
        for (int i = 0, max = dialogue.DialogueList.Count; i < max; i++)
        {
            // An exception for one entry logs the dialogue ID and skips only that line; the later
            // lines are still added.
            try
            {
                int _model = dialogue.DialogueCard.Count > i ? dialogue.DialogueCard[i] : 0;
                DialogueType _type = dialogue.DialogueType.Count > i ? dialogue.DialogueType[i] : DialogueType.Leader;
                string _prefab = dialogue.OtherTips.Count > i ? dialogue.OtherTips[i] : string.Empty;
                Talk _talk = new Talk(_type,_model, dialogue.DialogueList[i], _prefab);
                talkList.Add(_talk);
            }
            catch
            {
                Debug.LogError("对话ID:" + _dialogueID + "内容填写不完整");
            }
        }
    }
    void ClearData()
    {
        dialgueName.text = dialgueLabel.text = string.Empty;
    }
    /// <summary>
    /// Weak or Force steps mark the guide object with a DialogueGuideComponent that listens for the
    /// guide-end message; Circle adds a ring effect and makes a click on the object finish the
    /// step. Dialogue steps pull the first talk once the window opens; other steps let a background
    /// click call PullTalk directly.
    /// </summary>
    public void BeginGuide(GameGuideMgr.GuideData _guide)
    {
        List<GuideType> condition = _guide.guide.GuideType;
        int dialogueID = _guide.guide.DialogueID;
        guideID = _guide.guide.ID;
        DialogueGuideComponent com = null;
        if (condition.Contains(GuideType.Weak)|| condition.Contains(GuideType.Force))
        {
            GameObject go = _guide.guideObj as GameObject;
            com = go.AddMissingComponent<DialogueGuideComponent>();
            WinMsg.RegisterMsg((WinMsgType)WinMsgDef.WMSG_GUIDE_END, com.OnGuideEnd);
            if (condition.Contains(GuideType.Circle))
            {
                UINormalEffect.BeginEffect(this, "UI_GuideCircle", go, 0, 0, true);
                com.guideID = guideID;
                EventDelegate.Add(com.onClick, FinishClick, true);
            }
        }
        if (condition.Contains(GuideType.Dialpgue))
        {
            DilogueData(dialogueID);
            // A dialogue step with no usable talks reports its end immediately and never opens the
            // window.
            if (talkList.Count == 0)
            {
                WinMsg.SendMsg((WinMsgType)WinMsgDef.WMSG_GUIDE_END, guideID);
                return;
            }
            EventDelegate.Add(OnOpenCallBack, PullTalk, true);
        }
        else
        {
            EventDelegate.Set(bgEvent.onClick, PullTalk);
        }
        // PauseGame saves the current time scale, then sets the speed to 0 until OnClose.
        if (_guide.guide.PauseGame)
        {
            preGameSpeed = Time.timeScale;
            PauseControl.ChangeGameSpeed(0);
        }
        dialogue.SetActive(condition.Contains(GuideType.Dialpgue));
        // Circle steps hide the background trigger; the force-click area is shown only for Force
        // or Weak steps.
        bgEvent.gameObject.SetActive(!condition.Contains(GuideType.Circle));
        clickArea.SetActive(condition.Contains(GuideType.Force) || condition.Contains(GuideType.Weak));
        DoOpen();

        // This runs after DoOpen so that Depth is the open window's depth; the target gets its own
        // panel 5 above it, e.g. window depth 20 gives the target 25.
        if (com != null)
        {
            com.panel = NGUITools.AddMissingComponent<UIPanel>(com);
            com.panel.sortingOrder = com.panel.depth = Depth + 5;
            com.ForceRebuildPanel();
        }
    }

    /// <summary>
    /// With no talks, _call runs at once and the window stays closed; otherwise the first talk is
    /// pulled on open and _call runs once, on close.
    /// </summary>
    public void BeginStroylineDialogue(RefStorylineData _data, EventDelegate.Callback _call)
    {
        DilogueData(_data.DialogueID);
        if (talkList.Count == 0)
        {
            if (_call != null)
            {
                _call();
            }
            return;
        }
        if (_data.PauseGame)
        {
            preGameSpeed = Time.timeScale;
            PauseControl.ChangeGameSpeed(0);
        }
        EventDelegate.Add(OnOpenCallBack, PullTalk, true);
        EventDelegate.Add(OnCloseCallBack, _call, true);
        dialogue.SetActive(true);
        bgEvent.gameObject.SetActive(true);
        clickArea.SetActive(false);
        DoOpen();
    }
}
