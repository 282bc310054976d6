/*
 * Keeps the current private-chat target and a list of up to five recent target names, which are
 * shown on the buttons of a popup list. Init makes the selector button toggle the popup and makes
 * each popup button set TagName. Setting TagName updates the selector label and passes the name to
 * AddChatTarget. Sending text or voice, or starting a recording, is refused with a notice while no
 * target is set. A successful send records the target and sets isSendPrivateMsg. An incoming
 * message fills an empty target, and a friend rename replaces the target when it matches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using core;
using ProtoEnum = core.ProtoEnum;

/// <summary>
/// 私聊聊天世界.wei
/// </summary>
public class PrivateChatChannel : ChatChannel
{
    //界面记录对象数量上限
    private const int ChatTargetListCount = 5;
    public bool isSendPrivateMsg = false; //是否发送过私聊信息
    string tagName = null; //私聊标识对象
    UIButtonEx sellectChatRoleBtn; // 标识选择按键
    UISprite chatListSpt; //弹出列表背景
    List<UIButtonEx> chatTagBtnList = new List<UIButtonEx>(); // 列表目标
    List<string> tagsList = new List<string>();
    /// <summary>
    /// Init must run before the setter is used, because the setter writes to the selector button's
    /// label. The setter also adds the name to the front of the recent list unless the name is
    /// already there.
    /// </summary>
    public string TagName
    {
        get { return tagName; }
        set
        {
            tagName = value;
            sellectChatRoleBtn.content.text = tagName;
            AddChatTarget(tagName);
        }
    }

    public override void Init(ChatWindow _win, GameObject _uiPrefab, ProtoEnum.ChatType _chatType)
    {
        base.Init(_win, _uiPrefab, _chatType);
        voiceInterval = PluginSingleton<GeneralDefine>.Instance.PrivateVoiceInterval;
        // Clearing both lists lets Init run again without keeping buttons or names from an earlier
        // run.
        chatTagBtnList.Clear();
        tagsList.Clear();

        chatListSpt = _uiPrefab.gameObject.GetChildControl<UISprite>("Spt_ChatList");
        chatListSpt.gameObject.SetActive(false);

        sellectChatRoleBtn = _uiPrefab.gameObject.GetChildControl<UIButtonEx>("Btn_SellectChatRole");
        EventDelegate.Set(sellectChatRoleBtn.onClick, delegate()
        {
            if (chatListSpt.gameObject.activeSelf)
            {
                ClosePopupList();
            }
            else
            {
                ShowPopupList();
            }
        });

        //初始化
        for (int i = 0; i < ChatTargetListCount; i++)
        {
            // Button paths are numbered from 1, so i = 0 binds "Spt_ChatList/Btn_ChatRole1".
            // Because btn is declared inside the loop, each closure captures its own button and
            // reads that button's label.
            UIButtonEx btn = _uiPrefab.gameObject.GetChildControl<UIButtonEx>("Spt_ChatList/Btn_ChatRole" + (i + 1));
            chatTagBtnList.Add(btn);
            EventDelegate.Set(btn.onClick, delegate()
            {
                TagName = btn.content.text;
                sellectChatRoleBtn.content.text = TagName;
                ClosePopupList();
            });
        }

        WinMsg.RegisterMsg(WinMsgType.UpdateFriendName, OnUpdateFriendName);
    }

    //更新聊天名字
    private void OnUpdateFriendName(object[] _objs)
    {
        string srcName = (string)_objs[0];
        string destName = (string)_objs[1];
        // Only the current target follows a rename. Entries already in the recent list keep the
        // old name.
        if (TagName == srcName)
        {
            TagName = destName;
        }
    }

    public override void RefreshAddChatListView(ChatInfo _chatInfo)
    {
        // When no target is chosen, the first incoming message picks its sender as the target.
        if (string.IsNullOrEmpty(TagName))
        {
            TagName = _chatInfo.name; 
        }
        base.RefreshAddChatListView(_chatInfo);
    }

    public void ShowPopupList()
    {
        chatListSpt.gameObject.SetActive(true);
        // Buttons past the stored names are blanked and hidden. For example, with two names,
        // buttons 0 and 1 show them and buttons 2 to 4 are hidden.
        for (int i = 0; i < chatTagBtnList.Count; i++)
        {
            if (i < tagsList.Count)
            {
                chatTagBtnList[i].content.text = tagsList[i];
                chatTagBtnList[i].gameObject.SetActive(true);
            }
            else
            {
                chatTagBtnList[i].content.text = string.Empty;
                chatTagBtnList[i].gameObject.SetActive(false);
            }
        }
    }

    public void ClosePopupList()
    {
        chatListSpt.gameObject.SetActive(false);
        for (int i = 0; i < chatTagBtnList.Count; i++)
        {
            chatTagBtnList[i].gameObject.SetActive(false);
        }
    }

    protected override void OnClickSendChat()
    {
        if (string.IsNullOrEmpty(tagName))
        {
            GameMessage.ShowSystemNoticeEx("PleaseChooseChatTarget", MessageWindowType.ChatMessage);
            return;
        }
        SendChat(0, TagName, 0);
        AddChatTarget(TagName);
        isSendPrivateMsg = true;
    }

    protected override void RecordStart()
    {
        if (string.IsNullOrEmpty(tagName))
        {
            GameMessage.ShowSystemNoticeEx("PleaseChooseChatTarget", MessageWindowType.ChatMessage);
            return;
        }
        base.RecordStart();
    }

    protected override void OnSendVoice()
    {
        if (string.IsNullOrEmpty(tagName))
        {
            GameMessage.ShowSystemNoticeEx("PleaseChooseChatTarget", MessageWindowType.ChatMessage);
            return;
        }
        SendVoice(0, TagName);
        AddChatTarget(TagName);
        isSendPrivateMsg = true;
    }

    public void AddChatTarget(string _name)
    {
        // A name that is already present returns here and keeps its current position. _name must
        // be non-null, because Equals is called on it.
        for (int i = 0; i < tagsList.Count; i++)
        {
            if (_name.Equals(tagsList[i]))
            {
                //排除已有对象出现
                return;
            }
        }
        tagsList.Remove(_name);
        //先插入列表最上方
        tagsList.Insert(0, _name);
        //如果个数大于列表上限，移除最后一个
        if (tagsList.Count > ChatTargetListCount)
        {
            tagsList.RemoveRange(ChatTargetListCount, tagsList.Count - ChatTargetListCount);
        }
    }

    //更新好友列表
    public void UpdateFriendList()
    {
        // The list is rebuilt from the first five friends. Each friend is inserted at the front,
        // so friends A, B, C end up as C, B, A. The popup is redrawn only if it is open.
        tagsList.Clear();
        var friends = PluginSingleton<FriendMgr>.Instance.friendList;
        for (int i = 0; i < friends.Count && i < ChatTargetListCount; i++)
        {
            AddChatTarget(friends[i].name);
        }
        if (chatListSpt.gameObject.activeSelf)
        {
            ShowPopupList();
        }
    }

}
