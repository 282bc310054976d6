/*
 * Lists the comments on one level and lets the player agree or disagree with each. OpenWindow
 * stores the level and opens the window. On open, three reply handlers are registered and a query
 * for the level's notes is sent. The query reply, and each successful agree or disagree reply,
 * calls RefreshWindow. RefreshWindow reads the notes from LevelMgr and fills reused CommentGroup
 * rows in the table. A row's praise button sends agree or disagree, chosen by a flag saved locally
 * for that level and note. Closing unregisters the same handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;
using core;

using c2g;

/// <summary>
/// 评论关卡窗口
/// </summary>
public class CommentLevelWindow : BaseWindowWrapper<CommentLevelWindow>
{
    UIPanel panel;
    UITable table;
    UIScrollView scroll;
    GameObject prefab;
    UIButton btnAddComment;
    UIButton btnClose;
    /// <summary>
    /// Must be set before the window opens, because OnPreOpen reads its LevelID; OpenWindow assigns
    /// it just before DoOpen.
    /// </summary>
    public RefLevel currentLevel;
    /// <summary>
    /// Pool of row objects that only grows; rows beyond the current comment count are hidden, not
    /// destroyed.
    /// </summary>
    List<CommentGroup> commentGroupList = new List<CommentGroup>();
    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();
        panel = uiPrefab.GetChildControl<UIPanel>("Panel");
        scroll = uiPrefab.GetChildControl<UIScrollView>("Panel");
        table = uiPrefab.GetChildControl<UITable>("Panel/Table");
        // The template node is hidden, and clones made from it start in that state; SetGroupValue
        // activates each row it fills.
        prefab = uiPrefab.GetChildControl<Transform>("Panel/Container_Comment").gameObject;
        prefab.gameObject.SetActive(false);

        btnAddComment = uiPrefab.GetChildControl<UIButton>("Btn_AddComment");
        btnClose = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Add(btnAddComment.onClick, OnAddCommentClick);
        EventDelegate.Add(btnClose.onClick, OnReturn);
        if (table != null)
        {
            table.sorting = UITable.Sorting.Custom;
            // Whenever the table lays out its rows, the scroll view position is reset to match.
            table.onReposition = scroll.ResetPosition;
        }
        subUIPanels.Add(panel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Handlers are registered before the query is sent, so the reply finds its handler in
        // place.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 33, new ProtolHandler.NetMessageHandler(S1721_QueryLevelNoteList));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 35, new ProtolHandler.NetMessageHandler(S1723_AgreeLevelNote));
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 36, new ProtolHandler.NetMessageHandler(S1724_DisAgreeLevelNote));
        
        PluginSingleton<LevelMgr>.Instance.Send_C1721_QueryLevelNoteList(currentLevel.LevelID);
    }
    protected override void OnPreClose()
    {
        base.OnPreClose();
        // Each unregister must use the same ids and handler method as the matching registration in
        // OnPreOpen.
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 33, new ProtolHandler.NetMessageHandler(S1721_QueryLevelNoteList));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 35, new ProtolHandler.NetMessageHandler(S1723_AgreeLevelNote));
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 36, new ProtolHandler.NetMessageHandler(S1724_DisAgreeLevelNote));
    }

    public void OpenWindow(RefLevel refLevel)
    {
        // A null level leaves the window closed and currentLevel unchanged.
        if (refLevel == null)
            return;

        currentLevel = refLevel;

        DoOpen();
    }
    void RefreshWindow()
    {
        // The packets are not read here; the comments always come from LevelMgr's notes for the
        // current level.
        List<LevelCommentInfo> commentList = PluginSingleton<LevelMgr>.Instance.GetCommentNotes(currentLevel.LevelID);
        int commentCount = commentList.Count;
        commentList.Sort(LevelCommentInfo.SortByAgreeNum);//先按照点赞数排序
        // The five most-agreed comments go first and keep that order; the rest are re-sorted with
        // LevelCommentInfo.Sort and appended. For example, with 8 comments, indices 0-4 stay by
        // agree count and 5-7 follow in the second order. With 3 comments, firstCount is 3 and
        // secondList stays empty.
        int firstCount =  Mathf.Min(5, commentCount);
        List<LevelCommentInfo> firstList = new List<LevelCommentInfo>();
        List<LevelCommentInfo> secondList= new List<LevelCommentInfo>();
        for(int i = 0; i < firstCount; i++)
        {
            firstList.Add(commentList[i]);
        }
        for (int i = firstCount; i < commentCount; i++)
        {
            secondList.Add(commentList[i]);
        }
        secondList.Sort(LevelCommentInfo.Sort);//按照时间重新排序
        firstList.AddRange(secondList);
        for (int i = 0; i < firstList.Count; i++)
        {
            // A new row is created only when the list is longer than any earlier list shown.
            if (i >= commentGroupList.Count)
            {
                CommentGroup group = new CommentGroup();
                group.InitGroup(NGUITools.AddChild(table.gameObject, prefab));
                commentGroupList.Add(group);
            }

            // Zero-padded names keep name order equal to index order: 2 becomes "0000000002",
            // which sorts before 10 as "0000000010".
            commentGroupList[i].parent.name = i.ToString("D10");
            commentGroupList[i].SetGroupValue(firstList[i]);
        }

        // Rows left over from a longer earlier list are hidden by passing null.
        for (int i = firstList.Count; i < commentGroupList.Count; i++)
        {
            commentGroupList[i].SetGroupValue(null);
        }

        // Asks the table to lay out its rows again, which also triggers the scroll reset set in
        // OnInitUIControlLogic.
        table.repositionNow = true;
    }

    void OnAddCommentClick()
    {
        // Opens the comment-editing window for the same level; this window is not refreshed here.
        BaseWindowWrapper<ChangeCommentLevelWindow>.instance.OpenWindow(currentLevel);
    }
    void S1721_QueryLevelNoteList(NetworkPacket _msg)
    {
        RefreshWindow();
    }

    void S1723_AgreeLevelNote(NetworkPacket _msg)
    {
        // Only an OK result refreshes the list; any other result is ignored without feedback.
        var packetData = _msg.GetPacketData<S_AgreeLevelNote.data>();     
        var result = packetData.result;
        switch (result)
        {
            case core.ProtoEnum.AgreeLevelNoteResult.AgreeLevelNoteResult_OK:
                {
                    RefreshWindow();
                    break;
                }
        }
    }

    void S1724_DisAgreeLevelNote(NetworkPacket _msg)
    {
        // A disagree reply is checked against the same agree-result OK value before refreshing.
        var packetData = _msg.GetPacketData<S_DisAgreeLevelNote.data>();
        var result = packetData.result;
        switch (result)
        {
            case core.ProtoEnum.AgreeLevelNoteResult.AgreeLevelNoteResult_OK:
                {
                    RefreshWindow();
                    break;
                }
        }
    }
}

/// <summary>
/// 评论预制体对象
/// </summary>
public class CommentGroup:UIGroup
{
    UILabel lblName;
    UILabel lblComment;
    UIButton btnPraise;
    UIToggle tgePriase;
    UILabel lblPraiseNum;

    LevelCommentInfo info;
    /// <summary>
    /// Must run before SetGroupValue. The praise button and the toggle are on the same node,
    /// Btn_Praise.
    /// </summary>
    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);
        lblName = _parent.GetChildControl<UILabel>("Lbl_Name");
        lblComment = _parent.GetChildControl<UILabel>("Lbl_Comment");
        lblPraiseNum = _parent.GetChildControl<UILabel>("Btn_Praise/Lbl_Num");
        btnPraise = _parent.GetChildControl<UIButton>("Btn_Praise");
        tgePriase = _parent.GetChildControl<UIToggle>("Btn_Praise");
        // Set replaces any earlier click handlers, so calling InitGroup again does not stack them.
        EventDelegate.Set(btnPraise.onClick, OnPraiseClick);
    }
    public void SetGroupValue(LevelCommentInfo _info)
    {
        info = _info;
        // A null entry hides the row and clears info, so OnPraiseClick then does nothing.
        parent.SetActive(_info != null);
        if (_info != null)
        {
            lblName.text = _info.comment.playerName;
            lblComment.text = _info.comment.content;
            lblPraiseNum.text = _info.comment.agreeNum.ToString();
            // The toggle shows the saved flag keyed by level and note: level 3, note 17 reads
            // "MyHellLevelPriaise_3_17".
            tgePriase.value = LocalSave.GetBool(string.Format("MyHellLevelPriaise_{0}_{1}", _info.levelId, _info.comment.noteId));
        }
    }
    void OnPraiseClick()
    {
        if (info == null)
            return;
        // The choice follows the saved flag, not the toggle's current value; this class only reads
        // the flag. The server reply then refreshes the list through CommentLevelWindow.
        bool isPraised = LocalSave.GetBool(string.Format("MyHellLevelPriaise_{0}_{1}", info.levelId, info.comment.noteId));
        if(isPraised)
        {
            PluginSingleton<LevelMgr>.Instance.Send_C1724_DisAgreeLevelNote(info.levelId, info.comment.noteId);
        }
        else
        { 
            PluginSingleton<LevelMgr>.Instance.Send_C1723_AgreeLevelNote(info.levelId, info.comment.noteId);
        }
    }
}
