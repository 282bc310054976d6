/*
 * Shows the comment list for one statue slot and lets the player like comments or open the writing
 * window. OpenWindow stores the statue type and slot and opens the window. On pre-open the window
 * registers its two packet handlers and asks RankDataMgr for the note list. The list reply
 * triggers RefreshList, which reads the notes RankDataMgr holds, sorts them by likes and fills
 * reusable CommentLineProxy rows; a like reply updates only the matching row.
 */
using c2g;
using core;
using System.Collections.Generic;
using UnityEngine;

public class CommentWindow : BaseWindowWrapper<CommentWindow>
{
    // data
    private DTStatueType type;
    private int iSlot;

    // references
    private UIPanel panel;
    private UITable table;
    private GameObject prefab;
    private UIButton btnAddComment;
    private UIButton btnClose;

    private List<CommentLineProxy> proxyList = new List<CommentLineProxy>();

    protected override void OnInitUIControlLogic()
    {
        base.OnInitUIControlLogic();

        panel = this.uiPrefab.GetChildControl<UIPanel>("Panel");
        table = this.uiPrefab.GetChildControl<UITable>("Panel/Table");
        prefab = this.uiPrefab.GetChildControl<Transform>("Panel/Container_Comment").gameObject;
        btnAddComment = this.uiPrefab.GetChildControl<UIButton>("Btn_AddComment");
        btnClose = this.uiPrefab.GetChildControl<UIButton>("Btn_Close");

        EventDelegate.Add(btnAddComment.onClick, OnAddCommentClick);
        EventDelegate.Add(btnClose.onClick, OnReturn);

        table.sorting = UITable.Sorting.Descending;
        this.subUIPanels.Add(panel);
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
        // Handlers are registered before the query is sent so the reply is caught; OnPreClose
        // removes the same pair.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x17, 0x18, S1718_QueryStatueNoteList);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(0x17, 0x20, S1720_AgreeStatueNote);

        Singleton<RankDataMgr>.Instance.Send_QueryStatueNoteList(type, iSlot);
    }

    protected override void OnPreClose()
    {
        base.OnPreClose();
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x17, 0x18, S1718_QueryStatueNoteList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(0x17, 0x20, S1720_AgreeStatueNote);
    }

    public void OpenWindow(DTStatueType _type, int _slot, string _name)
    {
        type = _type;
        iSlot = _slot;

        DoOpen();
    }

    #region net
    void S1718_QueryStatueNoteList(CrystalNetClient.NetworkPacket _packet)
    {
        // The packet is not read; the rows come from the comment data RankDataMgr holds for the
        // current type and slot.
        RefreshList();
    }

    void S1720_AgreeStatueNote(CrystalNetClient.NetworkPacket _packet)
    {
        var _data = _packet.GetPacketData<S_AgreeStatueNote.data>();

        // Only OK results act on the rows; the first row whose note id matches is updated, and
        // then the search stops.
        if (_data.eResult == core.ProtoEnum.AgreeStatueNoteResult.greeStatueNoteResult_OK)
        {
            for(int i=0;i<proxyList.Count;i++)
            {
                var _cell = proxyList[i];

                if (_cell == null) continue;

                if(_cell.info.noteId == _data.iNoteID)
                {
                    _cell.SuccessHandle();
                    return;
                }
            }
        }
    }

    void RefreshList()
    {
        List<DTStatueNote.data> _data = Singleton<RankDataMgr>.Instance.commentList[type][iSlot];

        // Sorting works in place on the list RankDataMgr holds, so its order changes there as
        // well.
        _data.Sort(SortByAgreeNum);
        
        for(int i=0;i<_data.Count;i++)
        {
            CommentLineProxy _cell = null;
            // Rows beyond the pool are cloned from the prefab under the table and kept for reuse.
            if (i > proxyList.Count - 1)
            {
                _cell = new CommentLineProxy(NGUITools.AddChild(table.gameObject, prefab));
                proxyList.Add(_cell);
            }
            else _cell = proxyList[i];

            // The top five liked comments get name prefixes 4000-3996; all others get 3000.
            string _sort = (i < 5 && _data[i].agreeNum != 0) ? (4000 - i).ToString() : "3000";

            _cell.SetData(_data[i], _sort, type, iSlot);
        }

        // Pooled rows past the data count are hidden, not destroyed, so a later, longer list can
        // reuse them.
        for(int i=_data.Count;i<proxyList.Count;i++)
        {
            proxyList[i].go.SetActive(false);
        }

        table.repositionNow = true;
    }

    int SortByAgreeNum(DTStatueNote.data infoA, DTStatueNote.data infoB)
    {
        // Null entries sort first; otherwise the larger agreeNum comes first, so 7 likes sort
        // before 3.
        if (infoA == null) return -1;
        if (infoB == null) return 1;

        return infoB.agreeNum.CompareTo(infoA.agreeNum);
    }
    #endregion

    void OnAddCommentClick()
    {
        ChangeCommentWindow.instance.OpenWindow(type, iSlot);
    }

}

/// <summary>
/// One comment row. It holds the note it shows and the statue type and slot it belongs to, so a
/// like click can name all three.
/// </summary>
public class CommentLineProxy
{
    public GameObject go;
    public DTStatueNote.data info;
    DTStatueType type;
    int slot;

    UILabel lblName;
    UILabel lblComment;
    UIButton btnPraise;
    UILabel lblPraiseNum;

    public CommentLineProxy(GameObject _go)
    {
        go = _go;

        lblName = go.GetChildControl<UILabel>("Lbl_Name");
        lblComment = go.GetChildControl<UILabel>("Lbl_Comment");
        lblPraiseNum = go.GetChildControl<UILabel>("Btn_Praise/Lbl_Num");
        btnPraise = go.GetChildControl<UIButton>("Btn_Praise");

        EventDelegate.Set(btnPraise.onClick, OnPraiseClick);
    }

    public void SetData(DTStatueNote.data _info, string _sort, DTStatueType _type, int _slot)
    {
        go.SetActive(true);
        info = _info;
        type = _type;
        slot = _slot;

        lblComment.text = _info.content;
        lblName.text = _info.playerName;
        lblPraiseNum.text = _info.agreeNum.ToString();

        // The like button is disabled when a local flag is true; its key joins the player id, the
        // type number, the slot and 100000000 plus the note id. For example, type 2, slot 1 and
        // note 5 append "2", "1" and "100000005" to the id.
        btnPraise.isEnabled = (!LocalSave.GetBool(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.id + ((int)_type).ToString() + _slot + (100000000 + _info.noteId).ToString()));

        // The object name joins the rank prefix with int.MaxValue minus the note id; prefix "4000"
        // and note 7 give "40002147483640".
        go.name = _sort + (int.MaxValue - info.noteId).ToString();
    }

    void OnPraiseClick()
    {
        Singleton<RankDataMgr>.Instance.Send_AgreeStatueNote(type, slot, info.noteId);
    }

    public void SuccessHandle()
    {
        // Shows one more like than the stored count and turns the button off; info.agreeNum itself
        // is not changed.
        lblPraiseNum.text = (info.agreeNum + 1).ToString();
        btnPraise.isEnabled = false;
    }
}
