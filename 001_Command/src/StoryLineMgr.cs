/*
 * Plays each level's dialogue on combat events and remembers the highest story ID shown, so that
 * each dialogue plays once. Init indexes RefStorylineData by level and trigger message and
 * registers the message handlers. lastStoryID is the shared gate: BeginStroylineDialogue only
 * plays entries with a larger ID and then raises it. SetStoryData starts a per-frame listener that
 * saves that value through GameSettingMgr once no dungeon is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorylineMgr : Singleton<StorylineMgr>
{
    /// <summary>
    /// 上个剧情ID
    /// </summary>
    public int lastStoryID = 0;
    /// <summary>
    /// 监听的剧情ID
    /// </summary>
    private int listenLastStory = 0;

    private Dictionary<int, StoryData> levelStoryList = new Dictionary<int, StoryData>();

    public void Init()
    {
        WinMsg.RegisterMsg(WinMsgType.BeginCombat, OnBeginCombat);
        WinMsg.RegisterMsg(WinMsgType.MeetBoss, OnMeetBoss);
        WinMsg.RegisterMsg(WinMsgType.EndCombat, OnEndCombat);

        WinMsg.RegisterMsg(WinMsgType.SetStoryData, OnSetStoryData);

        levelStoryList.Clear();
        // When two entries share a level and a trigger, the one iterated later replaces the
        // earlier.
        foreach (var v in RefStorylineData.storyline.Values)
        {
            StoryData storyData = null;
            if (!levelStoryList.TryGetValue(v.LevelID, out storyData))
            {
                storyData = new StoryData();
                levelStoryList.Add(v.LevelID, storyData);
            }
            storyData.AddStoryData(v.TriggerCondition, v);
        }
    }

    public void Clear()
    {
        WinMsg.UnregisterMsg(WinMsgType.BeginCombat, OnBeginCombat);
        WinMsg.UnregisterMsg(WinMsgType.MeetBoss, OnMeetBoss);
        WinMsg.UnregisterMsg(WinMsgType.EndCombat, OnEndCombat);

        WinMsg.UnregisterMsg(WinMsgType.SetStoryData, OnSetStoryData);
    }

    /// <summary>
    /// 局外监听剧情变化
    /// </summary>
    private void GuideListener()
    {
        // Example: saved 5, then a dialogue with ID 7 plays in combat; once the dungeon ends, the
        // listener sees 7 != 5, sends "7" and records 7.
        if (Singleton<DungeonMgr>.Instance.CurDungeon != null && !Singleton<DungeonMgr>.Instance.CurDungeon.IsEnd())
        {
            return;
        }

        if (listenLastStory != lastStoryID)
        {   
            SaveStoryData();
            listenLastStory = lastStoryID;
        }
    }

    /// <summary>
    /// Both values are set equal, so nothing is saved until a dialogue raises lastStoryID. The
    /// listener is added to WindowManager.onUpdate here and is not removed in this class.
    /// </summary>
    public void SetStoryData(int _id)
    {
        lastStoryID = _id;
        listenLastStory = lastStoryID;
        EventDelegate.Add(WindowManager.Instance.onUpdate, GuideListener);
    }

    private void SaveStoryData()
    {
        PluginSingleton<GameSettingMgr>.Instance.SendUpdateClientData(GameSettingMgr.eGameSetting.SG_STORY_DATA, lastStoryID.ToString());
    }

    /// <summary>
    /// 战斗开始
    /// </summary>
    /// <param name="_objs"></param>
    private void OnBeginCombat(object[] _objs)
    {
        // _objs[0] must be the level ID as a boxed int.
        int _levelID = (int)_objs[0];

        StoryData _storyData = null;
        levelStoryList.TryGetValue(_levelID, out _storyData);
        if (_storyData == null)
        {
            return;
        }

        if (_storyData.levelStory.ContainsKey(WinMsgType.BeginCombat))
        {
            BeginStroylineDialogue(_storyData.levelStory[WinMsgType.BeginCombat], null);
        }
    }
    /// <summary>
    /// 遭遇boss
    /// </summary>
    /// <param name="_objs"></param>
    private void OnMeetBoss(object[] _objs)
    {
        int _levelID = (int)_objs[0];

        StoryData _storyData = null;
        levelStoryList.TryGetValue(_levelID, out _storyData);
        if (_storyData == null)
        {
            return;
        }

        if (_storyData.levelStory.ContainsKey(WinMsgType.MeetBoss))
        {
            BeginStroylineDialogue(_storyData.levelStory[WinMsgType.MeetBoss], null);
        }
    }
    /// <summary>
    /// 战斗结束
    /// </summary>
    /// <param name="_objs"></param>
    private void OnEndCombat(object[] _objs)
    {
        int _levelID = (int)_objs[0];
        // The callback runs at once when the level has no EndCombat story; otherwise it is handed
        // to the dialogue window.
        EventDelegate.Callback _call = (EventDelegate.Callback)(_objs[1]);

        StoryData _storyData = null;
        levelStoryList.TryGetValue(_levelID, out _storyData);
        if (_storyData == null)
        {
            if (_call != null)
            {
                _call();
            }
            return;
        }

        if (_storyData.levelStory.ContainsKey(WinMsgType.EndCombat))
        {
            BeginStroylineDialogue(_storyData.levelStory[WinMsgType.EndCombat], _call);
        }
        else
        {
            if (_call != null)
            {
                _call();
            }
        }
    }

    private void OnSetStoryData(object[] _objs)
    {
        int _id = (int)_objs[0];
        Singleton<StorylineMgr>.Instance.SetStoryData(_id);
    }

    private void BeginStroylineDialogue(RefStorylineData _data, EventDelegate.Callback _call)
    {
        // An ID not above lastStoryID counts as already seen, so the callback runs immediately and
        // no dialogue opens.
        if (lastStoryID >= _data.ID)
        {
            if (_call != null) _call();
            return;
        }

        // Raised before the window opens, so the same story cannot start a second time if the
        // event fires again.
        lastStoryID = _data.ID;
        Debug.LogWarning(string.Format("完成关卡{0}剧情对话{1}.", _data.LevelID, _data.ID));
        BaseWindowWrapper<DialogueGuideWindow>.instance.BeginStroylineDialogue(_data, _call);
    }


    public class StoryData
    {
        public Dictionary<WinMsgType, RefStorylineData> levelStory = new Dictionary<WinMsgType, RefStorylineData>();
        public StoryData()
        {

        }
        public void AddStoryData(WinMsgType _type, RefStorylineData _data)
        {
            levelStory[_type] = _data;
        }
    }
}
