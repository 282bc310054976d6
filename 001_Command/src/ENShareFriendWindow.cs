/*
 * Shows a checkable list of Facebook friends for one of three actions, chosen through typeInShow
 * before the window opens: invite, give stamina or request stamina. OnOpen calls
 * RemoveHadDoneFriend on the bound account info. SetData then picks the title, button text and
 * friend list for that action, closing at once if the list is empty. Rows are FriendInfoGroup
 * objects copied from the Prefab_Friend template, and icons with no cached texture are queued and
 * fetched one per half second. Send joins the checked ids into one comma string, fills
 * facebookBindInfo.selectTempList, hands both to ThirdPlatformMgr and closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ENShareFriendWindow : BaseWindowWrapper<ENShareFriendWindow>
{ 
    UIButton close;

    //select
    UIButton btSelectAll;
    /// <summary>
    /// Number of rows checked at the last send. It is reset to 0 at the start of each Request.
    /// </summary>
    public int count;
    /// <summary>
    /// Tracks whether the select-all button last checked or unchecked rows. ClearStatue resets it
    /// to false on close.
    /// </summary>
    bool selectAll;

    //sendbutton
    UIButton btSend;
    UILabel lbSend;

    //list
    UIPanel FriendListPanel;
    UIScrollView sv;
    UITable FriendTable;
    List<FriendInfoGroup> friendPrefabList = new List<FriendInfoGroup>();
    public List<string> selectIdArr = new List<string>();

    //Title
    UILabel lbTitle;

    //Template
    GameObject friendPrefab;

    //Data
    public FBWInShowType typeInShow;
    /// <summary>
    /// Assigned by reference to one of the lists held by facebookBindInfo, so it reflects that
    /// list's current contents.
    /// </summary>
    List<FaceBookFriendInfo> friendInfoList;

    //DownLoadIcon
    List<FriendInfoGroup> downLoadIconList = new List<FriendInfoGroup>();
    protected override void OnInitUIControlLogic()
    {
        close = uiPrefab.GetChildControl<UIButton>("Btn_Close");
        EventDelegate.Set(close.onClick, new EventDelegate.Callback(DoClose));

        //选择框
        btSelectAll = uiPrefab.GetChildControl<UIButton>("Btn_SelectAll");
        btSend = uiPrefab.GetChildControl<UIButton>("Btn_Send");
        lbSend = UnityEngine.UnityEngineExtends.GetChildControl<UILabel>(uiPrefab, "Btn_Send/Lbl_Content");
        //好友列表
        FriendListPanel = uiPrefab.GetChildControl<UIPanel>("UISv_Friend/Panel");
        subUIPanels.Add(FriendListPanel);
        FriendTable = uiPrefab.GetChildControl<UITable>("UISv_Friend/Panel/UIGrid");
        sv = uiPrefab.GetChildControl<UIScrollView>("UISv_Friend/Panel");
        // Whenever the table finishes a relayout, the scroll view snaps back to its start.
        if (FriendTable != null)
        {
            FriendTable.onReposition = sv.ResetPosition;
        }

        //Title
        lbTitle = uiPrefab.GetChildControl<UILabel>("Container_Bg/Lbl_Title");
        

        friendPrefab = uiPrefab.GetChildControl<Transform>("Prefab_Friend").gameObject;
        // Toggle group 0 makes the template's toggle independent, so every copied row acts as a
        // checkbox rather than a radio button.
        friendPrefab.gameObject.GetComponent<UIToggle>().group = 0;
        // The icon mask is hidden on the template before any row is copied from it.
        friendPrefab.GetChildControl<UISprite>("Spt_Icon/Spt_Mask").gameObject.SetActive(false);

        EventDelegate.Set(btSelectAll.onClick, new EventDelegate.Callback(SelectAll));
        EventDelegate.Set(btSend.onClick, new EventDelegate.Callback(Request));
    }

    protected override void OnPreOpen()
    {
        base.OnPreOpen();
    }

    protected override void OnOpen()
    {
        base.OnOpen();
        // Runs before SetData, which reads its lists from the same facebookBindInfo.
        PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.RemoveHadDoneFriend();
        SetData();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // ClearStatue hides every row and empties friendPrefabList, so the next open builds its
        // rows from the template again.
        ClearStatue();
    }

    public void SetData()  //设置数据
    {
        switch (typeInShow)
        {
            case FBWInShowType.InvintFriend:
                lbTitle.text = GameMessage.GetLang("InviteFriend");
                lbSend.text = GameMessage.GetLang("BTFacrbookInvite");
                friendInfoList = PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.faceBookUnPlayerFriendInfoList;
                break;
            case FBWInShowType.GiveStrength:
                lbTitle.text = GameMessage.GetLang("SendStamina");
                lbSend.text = GameMessage.GetLang("BTFacrbookSendStamina");
                friendInfoList = PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.showWhenSendEnergyList;                
                break;
            case FBWInShowType.RequestStrength:
                lbTitle.text = GameMessage.GetLang("RequestStamina");
                lbSend.text = GameMessage.GetLang("BTFacrbookRequestStamina");
                friendInfoList = PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.showWhenAskEnergyList;
                break;
        }
        // An empty list shows a notice and closes the window without building any rows.
        if (friendInfoList.Count == 0)
        {
            GameMessage.ShowMessage("FacebookFriendListIsEmpty");
            DoClose();
            return;
        }
        InitFriendInfo();
    }

    void InitFriendInfo()
    {
        // Creates a row from the template when the pool is short. Each row then gets its friend
        // data, is shown, and has its icon either applied from cache or queued for download.
        for (int i = 0; i < friendInfoList.Count; i++)
        {
            if (i >= friendPrefabList.Count-1)
            {
                FriendInfoGroup ff = new FriendInfoGroup();
                GameObject go = NGUITools.AddChild(FriendTable.gameObject, friendPrefab);
                ff.InitGroup(go);
                friendPrefabList.Add(ff);
            }            

            friendPrefabList[i].SetData(friendInfoList[i]);
            friendPrefabList[i].parent.SetActive(true);

            DownLoadImage(friendPrefabList[i]);
        }
        // The table lays out on its next update, which through onReposition also resets the scroll
        // view.
        FriendTable.repositionNow = true;
        // Started after the loop, so the queue already holds every row that lacks a texture.
        CoDelegator.Instance.StartCoroutine(CO_downLoadIcon());
    }

    public void ClearStatue()
    {
        selectAll = false;
        for (int i = 0; i < friendPrefabList.Count; i++)
        {
            friendPrefabList[i].parent.SetActive(false);
        }
        friendPrefabList.Clear();
    }

    void SelectAll()
    {
        // Select-all affects at most the first 10 rows. Request reads every row, so rows past
        // the tenth are sent only when selected by hand.
        int count = friendPrefabList.Count > 10 ? 10 : friendPrefabList.Count;
        // The same button toggles: the first press checks the rows, and the next press unchecks
        // them.
        if (!selectAll)
        {
            for (int i = 0; i < count; i++)
            {
                friendPrefabList[i].toggle.value = true;
            }
            selectAll = !selectAll;
        }
        else 
        {
            for (int i = 0; i < count; i++)
            {
                friendPrefabList[i].toggle.value = false;
            }
            selectAll = !selectAll;
        }
    }

    void Request()
    {
        // Each checked row appends its id and a comma, so rows a and b give "a,b,". With nothing
        // checked, id stays null.
        string id = null;
        count = 0;
        // A fresh list replaces the old one on every send, so selections from an earlier send are
        // not carried over.
        PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.selectTempList = new List<string>();
        int maxCount = friendPrefabList.Count;
        for (int i = 0; i < maxCount; i++)
        {
            if (friendPrefabList[i].toggle.value)
            {
                id += friendPrefabList[i].id+",";
                count++;
                // Invites record the user name. Stamina actions record the id for rows marked
                // isPlyer and the user name otherwise.
                if (typeInShow == FBWInShowType.InvintFriend)
                {
                    PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.selectTempList.Add(friendPrefabList[i].userName);
                }
                else
                {
                    if (friendPrefabList[i].isPlyer)
                    {
                        PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.selectTempList.Add(friendPrefabList[i].id);
                    }
                    else
                    {
                        PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.selectTempList.Add(friendPrefabList[i].userName);
                    }
                }
            }
        }
        PluginSingleton<PlayerInforMgr>.Instance.facebookBindInfo.SetCount();
        switch (typeInShow)
        {
            case FBWInShowType.InvintFriend:
                PluginSingleton<ThirdPlatformMgr>.Instance.SendFaceBookSelectInfo(id, 1);//邀请好友
                break;
            case FBWInShowType.GiveStrength:
                PluginSingleton<ThirdPlatformMgr>.Instance.SendFaceBookSelectInfo(id, 3);//赠送体力
                break;
            case FBWInShowType.RequestStrength:
                PluginSingleton<ThirdPlatformMgr>.Instance.SendFaceBookSelectInfo(id, 2);//请求体力                
                break;
        }        
        //收回
        DoClose();
    }

    void DownLoadImage(FriendInfoGroup _friendinfo)
    {
        // A row that already holds a downloaded texture reuses it. Any other row joins the queue
        // that CO_downLoadIcon consumes.
        if (_friendinfo.downLoadTex != null)
        {
            _friendinfo.tex.mainTexture = _friendinfo.downLoadTex;
        }
        else
        {
            downLoadIconList.Add(_friendinfo);
        }
    }

    IEnumerator CO_downLoadIcon()
    {
        // Rows already marked isdownload are skipped without waiting. Each new download is
        // followed by a 0.5 second pause, so five fresh icons take about 2.5 seconds to start.
        for (int i = 0; i < downLoadIconList.Count; i++)
        {
            if (!downLoadIconList[i].isdownload)
            {
                downLoadIconList[i].isdownload = true;
                UrlDownLoad(downLoadIconList[i]);
                Debug.Log("1111111download" + downLoadIconList[i].userName);
                yield return new WaitForSeconds(0.5f);
            }
        }
        // Cleared once the loop ends, so the next InitFriendInfo starts with an empty queue.
        downLoadIconList.Clear();
    }

    void UrlDownLoad(FriendInfoGroup _fg)
    {
        // The download runs on the window's own component. A texture is applied and cached only
        // when one arrives, so a failed load leaves the row's icon unchanged.
        uiWindow.StartCoroutine(_fg.Co_LoadImg(_fg.url, (txt2D) =>
        {
            if (txt2D != null)
            {
                _fg.tex.mainTexture = txt2D;
                _fg.downLoadTex = txt2D;
            }
            
        }));
    }
}
