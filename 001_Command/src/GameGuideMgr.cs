/*
 * Runs the tutorial guide flow driven by WinMsg messages. Init groups the RefGuide rows into
 * GuideGroups keyed by BaseID and builds NpcGuideData entries; a group whose condition type has a
 * listener records its first step through RecordTriggleGuide when that message fires, which adds
 * the group to triggerList and makes it current via ChangeGuide. Begin handlers start the current
 * step when a message matches its begin condition, and end handlers call EndCurrentGuide, which
 * follows NextID and finishes the group when the chain leaves it. SetGuideData restores server
 * state and hooks GuideListener, which saves when the current group or list sizes change.
 */
using UnityEngine;
using System.Collections.Generic;
using CrystalNetClient;

/// <summary>
/// 新手引导管理器
/// </summary>
public partial class GameGuideMgr : Singleton<GameGuideMgr>
{
    /// <summary>
    /// Set to true by OnLoadGuideData once the server's guide state has been applied through
    /// SetGuideData.
    /// </summary>
    public bool isRevGuideData;
    /// <summary>
    /// 当前引导组的引导
    /// </summary>
    private int curGuide = 0;
    /// <summary>
    /// 当前引导组ID
    /// </summary>
    public int curGroup = 0;

    /// <summary>
    /// Set by BeginGuide and cleared when EndCurrentGuide leaves the group, by SetGuideData and by
    /// FinishAllGuide.
    /// </summary>
    public bool inGuideGroup = false;

    /// <summary>
    /// Guard checked by BeginGuide: while true, further begin requests are ignored until
    /// EndCurrentGuide clears it.
    /// </summary>
    public bool inGuideID = false;

    /// <summary>
    /// Set when guide data loads at team level 1 and cleared by any finished group; while true,
    /// each EndCurrentGuide sends RECEIVE_TYPE.
    /// </summary>
    public bool isFirstGuide = false;

    /// <summary>
    /// 引导组列表
    /// </summary>
    private Dictionary<int, GuideGroup> guideList = new Dictionary<int, GuideGroup>();

    /// <summary>
    /// NPC guide entries keyed by RefNpcGuide ID; each entry registers its own listeners in its
    /// constructor.
    /// </summary>
    private Dictionary<int, NpcGuideData> npcguideList = new Dictionary<int, NpcGuideData>();
    /// <summary>
    /// 还没引导的起始引导列表
    /// </summary>
    public List<int> triggerList = new List<int>();
    /// <summary>
    /// 完成的引导组列表
    /// </summary>
    public List<int> finishList = new List<int>();
    /// <summary>
    /// 已经引导过的列表
    /// </summary>
    private List<int> alreadyList = new List<int>();

    /// <summary>
    /// Snapshot of curGroup as of the last save, compared by GuideListener every update.
    /// </summary>
    private int listenGroup;
    /// <summary>
    /// Copies of triggerList and finishList at the last save; only their counts are compared to
    /// detect a change.
    /// </summary>
    private List<int> listenTrigger;
    private List<int> listenFinish;

    /// <summary>
    /// NPC guide IDs shown since the last update; GuideListener moves them into alreadyList, so a
    /// PreID check against an entry shown in the same frame still fails until then.
    /// </summary>
    private List<int> readyList = new List<int>();

    /// <summary>
    /// 当前引导
    /// </summary>
    public RefGuide CurGuide
    {
        get
        {
            // Looked up on every access, so handlers see whatever step the latest ChangeGuide set;
            // handlers treat a null result as no active step.
            RefGuide data = RefGuide.GetGuide(curGuide);
            return data;    
        }
    }
    /// <summary>
    /// 当前预留卡的ID列表
    /// </summary>
    public List<int> ReserveCard
    {
        get
        {
            GuideGroup data = null;
            // When curGroup has no group (for example 0), an empty list is returned; otherwise the
            // group's own list is returned, not a copy.
            guideList.TryGetValue(curGroup, out data);
            return data != null ? data.reserveCard : new List<int>();
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //测试代码
        if (DebugGuide.IgnoreGuide)
        {
            // With the debug flag set, no handlers are registered and guideList stays empty, so no
            // guide can start.
            return;
        }

        // Clear unregisters exactly this set of handlers, so both lists must be changed together.
        WinMsg.RegisterMsg(WinMsgType.WindowOpen, OnWindowOpen);//窗口打开统一接口
        WinMsg.RegisterMsg(WinMsgType.BeginCombat, OnCombatBegin);//开始战斗
        WinMsg.RegisterMsg(WinMsgType.MeetBoss, OnMeetBoss);//遇见boss
        WinMsg.RegisterMsg(WinMsgType.FocusCard, OnFocusCard);//指定卡牌
        WinMsg.RegisterMsg(WinMsgType.FocusGroup, OnFocusGroup);//指定卡牌栏
        WinMsg.RegisterMsg(WinMsgType.FocusButton, OnFocusButton);//指定按钮
        WinMsg.RegisterMsg(WinMsgType.FocusTask, OnFocusTask);//指定任务
        WinMsg.RegisterMsg(WinMsgType.FocusAchieve, OnFocusArchive);//指定档案
        WinMsg.RegisterMsg(WinMsgType.FocusDaily, OnFocusDaily);//指定任务
        WinMsg.RegisterMsg(WinMsgType.SendProto, OnSendProto);//发送协议
        WinMsg.RegisterMsg(WinMsgType.GUIDE_SKILL, OnGuideSkill);//确定技能
        WinMsg.RegisterMsg(WinMsgType.GuideEnd, OnGuideEnd);//结束
        WinMsg.RegisterMsg(WinMsgType.ReceiveProto, OnReceiveProto);//收到协议
        WinMsg.RegisterMsg(WinMsgType.UnlockEffectEnd, OnUnlockEffectEnd);//战术技能解锁效果播放完毕

        // OnLoadGuideData applies the server's stored guide state; OnSaveGuideData handles the
        // reply to a save.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 25, OnLoadGuideData, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(2, 26, OnSaveGuideData, true);

        //加载引导并生成单元
        var guideEnum = RefGuide.guide.Values.GetEnumerator();
        // Rows are grouped by BaseID; the first row seen for a group creates its GuideGroup from
        // the row whose key is BaseID, e.g. rows 101, 102, 103 with BaseID 101 form one group
        // built from row 101. If that base row is absent, the group gets no condition and no
        // listener. Calling Init twice without Clear appends every row again and re-adds NPC
        // entries, which throws on the duplicate key.
        while (guideEnum.MoveNext())
        {
            GuideGroup _groud;
            if (!guideList.TryGetValue(guideEnum.Current.BaseID, out _groud))
            {
                RefGuide _base = null;
                RefGuide.guide.TryGetValue(guideEnum.Current.BaseID, out _base);
                _groud = new GuideGroup(_base);
                guideList.Add(guideEnum.Current.BaseID, _groud);
            }
            _groud.guideList.Add(guideEnum.Current);
        }
        //同组引导排序
        var groupEnum = guideList.Values.GetEnumerator();
        while (groupEnum.MoveNext())
        {
            // Ascending ID order makes guideList[0] the lowest-ID step, which every group trigger
            // passes to RecordTriggleGuide, e.g. 103, 101, 102 becomes 101, 102, 103.
            groupEnum.Current.guideList.Sort(SortGuideID);
        }

        var npcGuideEnum = RefNpcGuide.npcGuide.Values.GetEnumerator();
        while (npcGuideEnum.MoveNext())
        {
            NpcGuideData _data = new NpcGuideData(npcGuideEnum.Current);
            npcguideList.Add(npcGuideEnum.Current.ID, _data);
        }
    }
    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        // Mirrors the registrations made in Init.
        WinMsg.UnregisterMsg(WinMsgType.WindowOpen, OnWindowOpen);//窗口打开统一接口
        WinMsg.UnregisterMsg(WinMsgType.BeginCombat, OnCombatBegin);//开始战斗
        WinMsg.UnregisterMsg(WinMsgType.MeetBoss, OnMeetBoss);//遇见boss
        WinMsg.UnregisterMsg(WinMsgType.FocusCard, OnFocusCard);//指定卡牌
        WinMsg.UnregisterMsg(WinMsgType.FocusGroup, OnFocusGroup);//指定卡牌栏
        WinMsg.UnregisterMsg(WinMsgType.FocusButton, OnFocusButton);//指定按钮
        WinMsg.UnregisterMsg(WinMsgType.FocusTask, OnFocusTask);//指定任务
        WinMsg.UnregisterMsg(WinMsgType.FocusAchieve, OnFocusArchive);//指定档案
        WinMsg.UnregisterMsg(WinMsgType.FocusDaily, OnFocusDaily);//指定任务
        WinMsg.UnregisterMsg(WinMsgType.SendProto, OnSendProto);//发送协议
        WinMsg.UnregisterMsg(WinMsgType.GUIDE_SKILL, OnGuideSkill);//确定技能
        WinMsg.UnregisterMsg(WinMsgType.GuideEnd, OnGuideEnd);//结束
        WinMsg.UnregisterMsg(WinMsgType.ReceiveProto, OnReceiveProto);//收到协议
        WinMsg.UnregisterMsg(WinMsgType.UnlockEffectEnd, OnUnlockEffectEnd);//战术技能解锁效果播放完毕

        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 25, OnLoadGuideData);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(2, 26, OnSaveGuideData);

        // The GuideGroup and NpcGuideData objects keep their own message registrations after
        // their lists are emptied.
        guideList.Clear();
        npcguideList.Clear();
    }
    /// <summary>
    /// 设置引导数据
    /// </summary>
    /// <param name="_guideGroup"></param>
    /// <param name="_triggerList"></param>
    /// <param name="_finishList"></param>
    public void SetGuideData(int _guideGroup, string _triggerList, string _finishList)
    {
        // Resets step flags because the incoming state replaces whatever was running.
        inGuideGroup = false;
        inGuideID = false;

        // Forgets NPC guides shown so far, so they can appear again after a reload.
        alreadyList.Clear();

        triggerList.Clear();
        // Input is semicolon-separated IDs; empty segments are skipped and any non-numeric segment
        // makes int.Parse throw, e.g. "101;;205" gives [101, 205].
        string[] triggerArray = _triggerList.Split(';');
        for (int i = 0; i < triggerArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(triggerArray[i]))
            {
                triggerList.Add(int.Parse(triggerArray[i]));
            }
        }
        
        finishList.Clear();
        string[] finishArray = _finishList.Split(';');
        for (int i = 0; i < finishArray.Length; i++)
        {if (!string.IsNullOrEmpty(finishArray[i]))
            {
                finishList.Add(int.Parse(finishArray[i]));
            }            
        }
       
        // Drops zero IDs from finishList, e.g. "0;101" gives [101]; triggerList is not filtered
        // this way.
        finishList.RemoveAll(RemoveEmpty);

        // Restores the saved current group; ChangeGuide may still reject it if it is finished or
        // its level restriction does not match.
        RefGuide guide = RefGuide.GetGuide(_guideGroup);
        if (guide != null)
        {
            ChangeGuide(guide);
        }

        if(PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel == 1)
        {
            isFirstGuide = true;
            // Groups whose condition is RECEIVE_FIRSTGUIDE record their first step when this is
            // sent.
            WinMsg.SendMsg(WinMsgType.RECEIVE_FIRSTGUIDE, new object[] { 0 });
        }

        // Snapshots are taken after the load-time changes above, so those changes alone do not
        // trigger a save on the first update.
        listenGroup = curGroup;
        listenTrigger = new List<int>(triggerList);
        listenFinish = new List<int>(finishList);

        readyList = new List<int>();

        EventDelegate.Add(Session.onUpdate, GuideListener);
    }

    /// <summary>
    /// Runs every update: when curGroup or the size of either list differs from the snapshot, the
    /// state is saved and re-snapshotted, e.g. finishing group 101 grows finishList from 3 to 4 and
    /// causes one save; it then flushes readyList into alreadyList.
    /// </summary>
    private void GuideListener()
    {
        if (listenGroup!=curGroup ||
            listenTrigger.Count!=triggerList.Count ||
            listenFinish.Count!=finishList.Count)
        {
            Send_SaveGuideData();

            listenGroup = curGroup;
            listenTrigger = new List<int>(triggerList);
            listenFinish = new List<int>(finishList);
        }

        for (int i = 0; i < readyList.Count; i++)
        {
            alreadyList.Add(readyList[i]);
        }
        readyList.Clear();
    }

    /// <summary>
    /// Predicate for removing zero entries from finishList.
    /// </summary>
    public static bool RemoveEmpty(int _obj)
    {
        return _obj == 0;
    }
    /// <summary>
    /// 排序引导ID
    /// </summary>
    /// <param name="g1"></param>
    /// <param name="g2"></param>
    /// <returns></returns>
    public static int SortGuideID(RefGuide g1, RefGuide g2)
    {
        // Orders steps by ascending ID.
        return g1.ID.CompareTo(g2.ID);
    }
    /// <summary>
    /// 强制开始一个引导
    /// </summary>
    /// <param name="_guide"></param>
    public void ForceBeginGuide(int _guide)
    {
        Debug.LogWarning("强制开始某个引导 ： " + _guide);
        // Clears the current step; FinishGuideGroup with false then removes the group from
        // finishList and re-records it as triggered, which makes it current through ChangeGuide.
        ChangeGuide(null);
        FinishGuideGroup(_guide, false);
        RefGuide guide = RefGuide.GetGuide(_guide);
        RecordTriggleGuide(guide);
    }
    /// <summary>
    /// 强制完成一个引导
    /// </summary>
    /// <param name="_guide"></param>
    public void ForceFinishGuide(int _guide)
    {
        Debug.LogWarning("强制完成某个引导 ： " + _guide);
        // The group goes into finishList first, so when EndCurrentGuide moves to a next step in
        // the same group, ChangeGuide rejects it through AlreadyGuide and moves to the first
        // pending trigger.
        FinishGuideGroup(_guide, true);
        if(curGroup == _guide)
        {
            EndCurrentGuide();
        }
    }
    /// <summary>
    /// 强制添加引导(GM)
    /// </summary>
    public void ForceAddGuide(string[] _guides)
    {
        // Each entry is parsed (throws on non-numeric text) and reopened like ForceBeginGuide;
        // each ends in ChangeGuide, so the last accepted group becomes current.
        for (int i = 0; i < _guides.Length; i++)
        {
            int guide = int.Parse(_guides[i]);
            RefGuide data = RefGuide.GetGuide(guide);
            FinishGuideGroup(guide, false);
            RecordTriggleGuide(data);
        }
    }
    /// <summary>
    /// 强制结束当前引导(GM)
    /// </summary>
    public void ForceEndGuide()
    {
        // With curGroup 0, FinishGuideGroup returns at once and EndCurrentGuide returns because
        // there is no current step.
        FinishGuideGroup(curGroup, true);
        EndCurrentGuide();
    }
    /// <summary>
    /// 完成所有的引导
    /// </summary>
    public void FinishAllGuide()
    {
        // Marks every loaded group finished without sending GUIDE_FINISH, unlike FinishGuideGroup.
        foreach (int key in guideList.Keys)
        {
            if (!finishList.Contains(key))
            {
                finishList.Add(key);
            }
        }
        triggerList.Clear();

        // Sent while curGuide still holds the active step ID, before ChangeGuide(null) clears it.
        WinMsg.SendMsg(WinMsgType.GuideEnd, new object[] { curGuide });

        ChangeGuide(null);

        inGuideGroup = false; ;
        inGuideID = false;

        isFirstGuide = false;

        WinMsg.SendMsg(WinMsgType.WINDOW_DESTORY, new object[] { "DialogueGuideWindow" });

        // If DownloadMgr's delayDownLoadList has entries, DownLoadWindow is opened after the guide
        // dialogue is closed.
        if (PluginSingleton<DownloadMgr>.Instance.delayDownLoadList.Count > 0)
        {
            WinMsg.SendMsg(WinMsgType.WINDOW_CREATE, new object[] { "DownLoadWindow" });
        }
    }
}

/// <summary>
/// 监听消息
/// </summary>
public partial class GameGuideMgr : Singleton<GameGuideMgr>
{
    /// <summary>
    /// 窗口打开
    /// </summary>
    /// <param name="_objs"></param>
    private void OnWindowOpen(params object[] _objs)
    {
        // Every begin handler follows this pattern: act only when the current step's
        // BeginContidion equals this message type, then match the condition value; here _objs[1]
        // is the window name and _objs[0] becomes the guide object.
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.WindowOpen) return;
        string name = (string)_objs[1];
        if (!guide.BeginConditionValue.Equals(name)) return;
        GuideData _data = new GuideData(guide, _objs[0]);
        BeginGuide(_data);
    }
    /// <summary>
    /// 开战
    /// </summary>
    /// <param name="_objs"></param>
    private void OnCombatBegin(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.BeginCombat) return;
        int bossID = (int)_objs[0];
        // An empty condition value matches any boss; otherwise the boss ID must equal the parsed
        // value.
        if (!string.IsNullOrEmpty(guide.BeginConditionValue) && bossID != int.Parse(guide.BeginConditionValue)) return;
        GuideData _data = new GuideData(guide, _objs[0]);
        BeginGuide(_data);
    }
    /// <summary>
    /// 遇见boss
    /// </summary>
    /// <param name="_objs"></param>
    private void OnMeetBoss(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.MeetBoss) return;
        // No value check: any MeetBoss message starts the step.
        GuideData _data = new GuideData(guide, _objs[0]);
        BeginGuide(_data);
    }

    /// <summary>
    /// 指定的卡牌
    /// </summary>
    /// <param name="_objs"></param>
    private void OnFocusCard(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.FocusCard) return;
        // The payload must be a GameObject, otherwise the cast throws.
        GuideData _data = new GuideData(guide, (GameObject)_objs[0]);
        BeginGuide(_data);
    }

    /// <summary>
    /// 指定的卡牌栏
    /// </summary>
    /// <param name="_objs"></param>
    private void OnFocusGroup(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.FocusGroup) return;
        GuideData _data = new GuideData(guide, (GameObject)_objs[0]);
        BeginGuide(_data);
    }

    private void OnFocusButton(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.FocusButton) return;
        GuideData _data = new GuideData(guide, (GameObject)_objs[0]);
        BeginGuide(_data);
    }

    private void OnFocusTask(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.FocusTask) return;
        // The condition value must parse as an int, and _objs[1] must be the target GameObject.
        int taskType = (int)_objs[0];
        if (taskType != int.Parse(guide.BeginConditionValue)) return;
        GameObject taskObj = (GameObject)_objs[1];
        GuideData _data = new GuideData(guide, taskObj);
        BeginGuide(_data);
    }

    private void OnFocusArchive(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.FocusAchieve) return;
        int trigger = (int)_objs[0];
        // Same matching as OnFocusTask, with _objs[0] compared against the parsed condition value.
        if (trigger != int.Parse(guide.BeginConditionValue)) return;
        GameObject taskObj = (GameObject)_objs[1];
        GuideData _data = new GuideData(guide, taskObj);
        BeginGuide(_data);
    }

    private void OnFocusDaily(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.FocusDaily) return;
        int id = (int)_objs[0];
        if (id != int.Parse(guide.BeginConditionValue)) return;
        GameObject taskObj = (GameObject)_objs[1];
        GuideData _data = new GuideData(guide, taskObj);
        BeginGuide(_data);
    }

    /// <summary>
    /// 指定协议
    /// </summary>
    /// <param name="_objs"></param>
    private void OnSendProto(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.SendProto) return;
        string name = (string)_objs[0];
        // Protocol names are compared ignoring case with the current culture.
        if (!guide.BeginConditionValue.Equals(name, System.StringComparison.CurrentCultureIgnoreCase)) return;
        GuideData _data = new GuideData(guide, name);
        BeginGuide(_data);
    }
    /// <summary>
    /// 指定哪个技能
    /// </summary>
    /// <param name="_objs"></param>
    private void OnGuideSkill(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.BeginContidion != WinMsgType.GUIDE_SKILL) return;
        GuideData _data = new GuideData(guide, _objs[0]);
        BeginGuide(_data);
    }
    /// <summary>
    /// 指定的引导结束
    /// </summary>
    /// <param name="_objs"></param>
    private void OnGuideEnd(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        // End handlers check EndContidion instead; here the value is parsed as a step or guide ID
        // and compared with the sent ID.
        if (guide.EndContidion != WinMsgType.GuideEnd) return;
        int id = (int)_objs[0];
        if (int.Parse(guide.EndContidionValue) != id) return;
        EndCurrentGuide();
    }

    /// <summary>
    /// 指定收到协议
    /// </summary>
    /// <param name="_objs"></param>
    private void OnReceiveProto(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.EndContidion != WinMsgType.ReceiveProto) return;
        string name = (string)_objs[0];
        // Case-insensitive name match against the end condition value.
        if (!guide.EndContidionValue.Equals(name, System.StringComparison.CurrentCultureIgnoreCase)) return;
        EndCurrentGuide();
    }
    /// <summary>
    /// 指定的卡牌技能效果播放完毕
    /// </summary>
    /// <param name="_objs"></param>
    private void OnUnlockEffectEnd(params object[] _objs)
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        if (guide.EndContidion != WinMsgType.UnlockEffectEnd) return;
        string name = (string)_objs[0];
        if (!guide.EndContidionValue.Equals(name, System.StringComparison.CurrentCultureIgnoreCase)) return;
        EndCurrentGuide();
    }
    /// <summary>
    /// 结束引导组
    /// </summary>
    /// <param name="_groupID"></param>
    /// <param name="_finish"></param>
    public void FinishGuideGroup(int _groupID, bool _finish = true)
    {
        // Group 0 is ignored. With _finish true the group is marked finished, removed from
        // triggers and announced through GUIDE_FINISH, which starts any group whose condition
        // value is this ID; with false it is reopened and recorded again. The current step is not
        // cleared here.
        if (_groupID == 0) return;
        Debug.LogWarning("引导组结束 : " + _groupID);
        if (_finish)
        {
            isFirstGuide = false;
            if (!finishList.Contains(_groupID))
            {
                finishList.Add(_groupID);
            }
			triggerList.Remove(_groupID);
            WinMsg.SendMsg(WinMsgType.GUIDE_FINISH, new object[] { _groupID });
        }
        else
        {
            finishList.Remove(_groupID);
            RecordTriggleGuide(RefGuide.GetGuide(_groupID));
        }
        // Starts the first pending group only when no step is current.
        if (curGuide == 0 && triggerList.Count > 0)
        {
            ChangeGuide(RefGuide.GetGuide(triggerList[0]));
        }
    }
    /// <summary>
    /// 记录起始的引导
    /// </summary>
    /// <param name="_guide"></param>
    private void RecordTriggleGuide(RefGuide _guide)
    {
        // Null steps and finished groups are ignored.
        if (_guide == null || AlreadyGuide(_guide.BaseID))
        {
            return;
        }
        Debug.LogWarning("记录引导组 : " + _guide.BaseID);
        if (!triggerList.Contains(_guide.BaseID))
        {
            triggerList.Add(_guide.BaseID);
        }
        // Runs even when another group is current, so the recorded group replaces it; the replaced
        // group stays in triggerList.
        ChangeGuide(_guide);
    }
    /// <summary>
    /// 已经引导过了
    /// </summary>
    /// <param name="_groupID"></param>
    /// <returns></returns>
    public bool AlreadyGuide(int _groupID)
    {
        // Group 0 is never treated as guided; otherwise only finishList membership counts.
        if (_groupID == 0)
        {
            return false;
        }
        if (finishList.Contains(_groupID))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 切换引导
    /// </summary>
    /// <param name="_guide"></param>
    private void ChangeGuide(RefGuide _guide)
    {
        if (_guide == null)
        {
            curGuide = 0;
            curGroup = 0;
            Debug.LogWarning("清空引导");
        }
        else if (AlreadyGuide(_guide.BaseID))
        {
            curGuide = 0;
            curGroup = 0;
            Debug.LogWarning("这个ID已经引导过了：" + _guide.BaseID);
            triggerList.Remove(_guide.BaseID);
            if (triggerList.Count > 0)
            {
                ChangeGuide(RefGuide.GetGuide(triggerList[0]));
            }
        }
        else if (_guide.RestrictLevel != 0 && _guide.RestrictLevel != PluginSingleton<PlayerInforMgr>.Instance.playerInfo.teamLevel)
        {
            Debug.LogWarning("引导和当前等级不符合：" + _guide.BaseID);
            FinishGuideGroup(_guide.BaseID, true);
            if (curGroup!=0)
            {
                ChangeGuide(RefGuide.GetGuide(curGroup));
            }
        }
        else
        {
            curGuide = _guide.ID;
            curGroup = _guide.BaseID;
            Debug.LogWarning("切换引导 : " + _guide.ID);
            // If the required window is already open, its WindowOpen message has already passed,
            // so the step starts now with the RefGuide itself as guide object.
            if (_guide.BeginContidion == WinMsgType.WindowOpen && Session.CheckWindowHasOpen(_guide.BeginConditionValue))
            {
                GuideData _data = new GuideData(_guide, _guide);
                BeginGuide(_data);
            }
        }
    }
    /// <summary>
    /// 开始引导
    /// </summary>
    /// <param name="_data"></param>
    private void BeginGuide(GuideData _data)
    {
        // Ignored while a step is running; inGuideID is reset by EndCurrentGuide.
        if (inGuideID)
        {
            return;
        }
        inGuideGroup = true;
        inGuideID = true;
        RefGuide guide = _data.guide;
        Debug.LogWarning("引导开始: " + guide.ID);
        if (guide.GuideType != null && guide.GuideType.Count > 0)
        {
            if (guide.GuideType.Contains(GuideType.Guide_Click))
            {
                Transform tempClickWidget = UnityEngineExtends.GetChildControl<Transform>(UIRoot.list[0].gameObject, guide.ClickWindow + "/" + guide.ClickWidget);
                // If the click widget path under the first UIRoot does not resolve, the step's own
                // end-condition message is sent with its value (parsed to int for GuideEnd), so
                // the matching end handler ends the step and START_GUIDE_REWARD is not sent.
                if (tempClickWidget == null || string.IsNullOrEmpty(guide.ClickWindow))
                {
                    Debug.LogError("肯定是你控件绝对路径配错了,无法开始这个引导");
                    WinMsg.SendMsg(CurGuide.EndContidion, new object[] { CurGuide.EndContidion == WinMsgType.GuideEnd ? (object)int.Parse(CurGuide.EndContidionValue) : CurGuide.EndContidionValue });
                    return;
                }

                _data.guideObj = tempClickWidget.gameObject;
            }
            // GuideBegin goes out only for steps that have a guide type.
            WinMsg.SendMsg(WinMsgType.GuideBegin, new object[] { _data });
        }
        // NpcGuideData entries with a START_GUIDE_REWARD condition compare this step ID with their
        // value.
        WinMsg.SendMsg(WinMsgType.START_GUIDE_REWARD, new object[] { guide.ID });
    }
    /// <summary>
    /// 结束当前引导
    /// </summary>
    public void EndCurrentGuide()
    {
        RefGuide guide = CurGuide;
        if (guide == null) return;
        inGuideID = false;
        Debug.LogWarning("结束引导 : " + guide.ID);
        // ChangeGuide runs before the group is finished, e.g. 101 to 102 in one group keeps
        // inGuideGroup set, while a final step with no next row clears it and finishes group 101,
        // letting FinishGuideGroup pick the first pending trigger.
        RefGuide next = RefGuide.GetGuide(guide.NextID);
        if (isFirstGuide)
        {
            Send.SendMsg(SendType.RECEIVE_TYPE,new object[]{0});
        }
        ChangeGuide(next);
        if (next == null || next.BaseID != guide.BaseID)
        {
            inGuideGroup = false;
            FinishGuideGroup(guide.BaseID, true);
        }
    }

    /// <summary>
    /// 获取引导单个数据
    /// </summary>
    public class GuideData
    {
        /// <summary>
        /// 当前引导数据
        /// </summary>
        public RefGuide guide;
        /// <summary>
        /// 当前引导对象
        /// </summary>
        public System.Object guideObj;

        /// <summary>
        /// guideObj holds what the triggering message carried (window object, boss ID, GameObject,
        /// protocol name or the RefGuide itself); BeginGuide replaces it with the widget for click
        /// steps.
        /// </summary>
        public GuideData(RefGuide _guide, System.Object _obj)
        {
            guide = _guide;
            guideObj = _obj;
        }
    }

    /// <summary>
    /// 引导组
    /// </summary>
    public class GuideGroup
    {
        public WinMsgType groupCondition;
        public List<RefGuide> guideList = new List<RefGuide>();
        public string conditionValue = string.Empty;
        public bool dontAgain = false;
        public List<int> reserveCard = new List<int>();

        /// <summary>
        /// Takes its condition from the base row and registers one listener chosen by condition
        /// type; other types register nothing. These registrations are not undone by Clear.
        /// </summary>
        public GuideGroup(RefGuide _base)
        {
            if (_base == null) return;
            groupCondition = _base.GroupCondition;
            // Shares the base row's list rather than copying it.
            reserveCard = _base.ReserveCard;
            conditionValue = _base.GroupConditionValue;

            switch (groupCondition)
            {
                case WinMsgType.None:
                    break;
                case WinMsgType.LEVEL_TIP:
                    WinMsg.RegisterMsg(groupCondition, OnLevelChanged);
                    break;
                case WinMsgType.GUIDE_FINISH:
                    WinMsg.RegisterMsg(groupCondition, OnConditionValue);
                    break;
                case WinMsgType.RECEIVE_FIRSTGUIDE:
                case WinMsgType.OBTAIN_GOODS:
                case WinMsgType.RICKSHAW_PICTURE_EVENT:
                case WinMsgType.EXPLORE_HEROLEVELUP:
                case WinMsgType.EXPLORE_RANDOMTASK:
                case WinMsgType.SELECT_ABILITY:
                case WinMsgType.CLAME_REWARD:
                case WinMsgType.CLAMJINJI_REWARD:
                case WinMsgType.PLOT_OVER:
                case WinMsgType.HERO_COPYFINISH:
                    WinMsg.RegisterMsg(groupCondition, OnTriggerGuide);
                    break;
                case WinMsgType.EnterNewSystem:
                    WinMsg.RegisterMsg(groupCondition, OnEnterNewSystem);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fires only when the level crosses the threshold, e.g. value "10": 9 to 11 triggers, 10
        /// to 11 does not.
        /// </summary>
        private void OnLevelChanged(params object[] _objs)
        {
            int oldLevel = (int)_objs[0];
            int currLevel = (int)_objs[1];
            int level = int.Parse(conditionValue);
            if (oldLevel < level && currLevel >= level)
            {
                Singleton<GameGuideMgr>.Instance.RecordTriggleGuide(guideList[0]);
            }
        }

        private void OnConditionValue(params object[] _objs)
        {
            // For GUIDE_FINISH, _objs[0] is the finished group ID sent by FinishGuideGroup, so
            // this group starts when the group named by conditionValue finishes.
            int teamLevel = (int)_objs[0];
            int level = int.Parse(conditionValue);
            if (teamLevel == level)
            {
                Singleton<GameGuideMgr>.Instance.RecordTriggleGuide(guideList[0]);
            }
        }

        private void OnTriggerGuide(params object[] _objs)
        {
            // No value check: the message alone starts the group.
            Singleton<GameGuideMgr>.Instance.RecordTriggleGuide(guideList[0]);
        }

        private void OnEnterNewSystem(params object[] _objs)
        {
            string win = (string)_objs[0];
            // Case-sensitive comparison of the window name.
            if (win.Equals(conditionValue))
            {
                Singleton<GameGuideMgr>.Instance.RecordTriggleGuide(guideList[0]);
            }
        }
    }

    public class NpcGuideData
    {
        private RefNpcGuide npcGuide;
        /// <summary>
        /// SendProto and GUIDE_BEGINPROTOCOL conditions listen on Send's SELECT_MOB and MOB_APPEAR
        /// instead of WinMsg; condition types not listed register nothing.
        /// </summary>
        public NpcGuideData(RefNpcGuide _npcGuide)
        {
            npcGuide = _npcGuide;
            switch (_npcGuide.BeginCondition)
            {
                case WinMsgType.START_GUIDE_REWARD:
                    WinMsg.RegisterMsg(_npcGuide.BeginCondition, OnGuideBegin);
                    break;
                case WinMsgType.FocusCard:
                case WinMsgType.FocusGroup:
                case WinMsgType.FocusButton:
                case WinMsgType.FocusDaily:
                case WinMsgType.FocusTask:
                    WinMsg.RegisterMsg(_npcGuide.BeginCondition, OnGuideObject);
                    break;
                case WinMsgType.SendProto:
                    Send.RegisterMsg(SendType.SELECT_MOB, OnGuideSelectMob);
                    break;
                case WinMsgType.GUIDE_BEGINPROTOCOL:
                    Send.RegisterMsg(SendType.MOB_APPEAR, OnGuideMob);
                    break;
                case WinMsgType.SHOW_NPC:
                    {
                        WinMsg.RegisterMsg(WinMsgType.SHOW_NPC, OnGuideMob);
                        break;
                    }
            }
        }

        private void OnGuideBegin(params object[] _objs)
        {
            // Matches the step ID that BeginGuide sends with START_GUIDE_REWARD.
            int guideID = (int)_objs[0];
            if (int.Parse(npcGuide.BeginConditionValue) == guideID)
            {
                BeginNpcGuide();
            }
        }
        private void OnGuideObject(params object[] _objs)
        {
            BeginNpcGuide();
        }

        private void OnGuideSelectMob(params object[] _objs)
        {
            // The entry ID is read from the third argument.
            int entry = (int)_objs[2];
            if (int.Parse(npcGuide.BeginConditionValue) == entry)
            {
                BeginNpcGuide();
            }
        }

        private void OnGuideMob(params object[] _objs)
        {
            // Messages with fewer than two arguments are ignored; the entry ID is the second.
            if (_objs.Length < 2)
                return;

            int entry = (int)_objs[1];
            if (int.Parse(npcGuide.BeginConditionValue) == entry)
            {
                BeginNpcGuide();
            }
        }
        /// <summary>
        /// 开始npc引导
        /// </summary>
        private void BeginNpcGuide()
        {
            // Shows the notice when the entry belongs to the current group or to none, has not
            // been shown, and its PreID is 0 or already shown; the ID reaches alreadyList on the
            // next update.
            if (Singleton<GameGuideMgr>.Instance.curGroup == npcGuide.GuideGroupID || npcGuide.GuideGroupID == 0)
            {
                if (!Singleton<GameGuideMgr>.Instance.alreadyList.Contains(npcGuide.ID))
                {
                    if (npcGuide.PreID == 0 || Singleton<GameGuideMgr>.Instance.alreadyList.Contains(npcGuide.PreID))
                    {
                        Singleton<GameGuideMgr>.Instance.readyList.Add(npcGuide.ID);
                        GameMessage.ShowSystemNotice(GameMessage.GetLang(npcGuide.Dialogue), MessageWindowType.DESCRIPTION);
                    }
                }
            }
        }
    }
}
