using System.Collections.Generic;
using c2g;
using core;
using CrystalNetClient;
using ProtoEnum = core.ProtoEnum;

/// <summary>
/// The adventure (story level) state: the player's progress per level as the server reports it
/// (stars, today's attempts and bought resets), today's sweep counts, the claimed scene star
/// rewards and the level notes. Opening rules follow the RefScene table: each mode (normal, elite,
/// hell) walks its level lists scene by scene, a level opens once the level before it in the same
/// mode is cleared and every level of its ConditionList is cleared; the first elite level of a
/// scene also needs the scene's last normal level, the first hell level the scene's HellCondition
/// level.
/// </summary>
public class LevelMgr : PluginSingleton<LevelMgr>
{
    private Dictionary<int, LevelProgressInfo> levelProgress = new Dictionary<int, LevelProgressInfo>();
    // Claimed star rewards: scene id, then the star thresholds claimed.
    private Dictionary<int, List<int>> receivedStarReward = new Dictionary<int, List<int>>();
    private Dictionary<int, List<LevelCommentInfo>> commentNotes = new Dictionary<int, List<LevelCommentInfo>>();

    private List<RefScene> _sceneList = new List<RefScene>();
    private Dictionary<int, AdventureType> levelTypeMap = new Dictionary<int, AdventureType>();
    private Dictionary<AdventureType, List<int>> modeLevelList = new Dictionary<AdventureType, List<int>>();

    /// <summary>Sweeps used today.</summary>
    public int SweepAmount;
    /// <summary>Sweeps free today (daily allowance plus the ones bought).</summary>
    public int FreeSweepAmount;
    /// <summary>Sweeping costs nothing and is not counted.</summary>
    public bool UnlimitedSweep;

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 1, S0501_LevelProgressList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 2, S0502_LevelProgressUpdate, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 3, S0503_ResetLevelChallengeCount, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 17, S0511_ReceiveTripleStarAward, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 18, S0512_CleanSweeping, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 19, S0513_ReceiveStarRewardList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 22, S0516_BuySweepTimes, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 33, S1721_QueryLevelNoteList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 34, S1722_WriteLevelNote, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 35, S1723_AgreeLevelNote, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(23, 36, S1724_DisAgreeLevelNote, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 1, S0501_LevelProgressList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 2, S0502_LevelProgressUpdate);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 3, S0503_ResetLevelChallengeCount);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 17, S0511_ReceiveTripleStarAward);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 18, S0512_CleanSweeping);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 19, S0513_ReceiveStarRewardList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 22, S0516_BuySweepTimes);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 33, S1721_QueryLevelNoteList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 34, S1722_WriteLevelNote);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 35, S1723_AgreeLevelNote);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(23, 36, S1724_DisAgreeLevelNote);

        levelProgress.Clear();
        receivedStarReward.Clear();
        commentNotes.Clear();
        SweepAmount = 0;
        FreeSweepAmount = 0;
        UnlimitedSweep = false;
    }

    #region Scenes and levels
    /// <summary>
    /// Every RefScene row in table order; index i is the i-th scene of the adventure map.
    /// </summary>
    public List<RefScene> sceneList
    {
        get
        {
            BuildSceneData();
            return _sceneList;
        }
    }

    private void BuildSceneData()
    {
        if (_sceneList.Count == RefScene.scene.Count && _sceneList.Count != 0)
            return;
        _sceneList.Clear();
        _sceneList.AddRange(RefScene.scene.Values);
        levelTypeMap.Clear();
        modeLevelList.Clear();
        modeLevelList[AdventureType.NORMAL] = new List<int>();
        modeLevelList[AdventureType.DIFFICULTY] = new List<int>();
        modeLevelList[AdventureType.HELL] = new List<int>();
        for (int i = 0; i < _sceneList.Count; ++i)
        {
            AddModeLevels(AdventureType.NORMAL, _sceneList[i].NormalLevelList);
            AddModeLevels(AdventureType.DIFFICULTY, _sceneList[i].DifficultLevelList);
            AddModeLevels(AdventureType.HELL, _sceneList[i].HellLevelList);
        }
    }

    private void AddModeLevels(AdventureType _type, List<int> _levels)
    {
        if (_levels == null)
            return;
        for (int i = 0; i < _levels.Count; ++i)
        {
            if (_levels[i] == 0)
                continue;
            modeLevelList[_type].Add(_levels[i]);
            levelTypeMap[_levels[i]] = _type;
        }
    }

    private List<int> GetModeLevels(AdventureType _type)
    {
        BuildSceneData();
        List<int> list;
        modeLevelList.TryGetValue(_type, out list);
        return list ?? new List<int>();
    }

    private static List<int> GetSceneLevels(RefScene _scene, AdventureType _type)
    {
        List<int> list = null;
        switch (_type)
        {
            case AdventureType.NORMAL:
                list = _scene.NormalLevelList;
                break;
            case AdventureType.DIFFICULTY:
                list = _scene.DifficultLevelList;
                break;
            case AdventureType.HELL:
                list = _scene.HellLevelList;
                break;
        }
        return list ?? new List<int>();
    }

    /// <summary>The map mode whose scene lists hold the level; ERROR for a level of no scene.</summary>
    public AdventureType GetLevelType(RefLevel _level)
    {
        if (_level == null)
            return AdventureType.ERROR;
        BuildSceneData();
        AdventureType type;
        if (levelTypeMap.TryGetValue(_level.LevelID, out type))
            return type;
        return AdventureType.ERROR;
    }

    /// <summary>The player's progress on the level, or null while the level was never cleared.</summary>
    public LevelProgressInfo GetLevelProgress(int _levelId)
    {
        LevelProgressInfo info;
        levelProgress.TryGetValue(_levelId, out info);
        return info;
    }

    private bool IsPassed(int _levelId)
    {
        return levelProgress.ContainsKey(_levelId);
    }

    private int GetSceneIndexOfLevel(int _levelId, AdventureType _type)
    {
        List<RefScene> scenes = sceneList;
        for (int i = 0; i < scenes.Count; ++i)
        {
            if (GetSceneLevels(scenes[i], _type).Contains(_levelId))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Open by the clearing order alone: the level before it in its mode is cleared (the first
    /// normal level is always open), the first elite level of a scene also needs the scene's last
    /// normal level and the first hell level of a scene the scene's HellCondition level.
    /// </summary>
    public bool IsOpenLevelByProgress(RefLevel _level)
    {
        if (_level == null)
            return false;
        if (IsPassed(_level.LevelID))
            return true;
        AdventureType type = GetLevelType(_level);
        List<int> modeLevels = GetModeLevels(type);
        int index = modeLevels.IndexOf(_level.LevelID);
        if (index < 0)
            return false;
        if (index > 0 && !IsPassed(modeLevels[index - 1]))
            return false;
        if (type == AdventureType.NORMAL)
            return true;

        int sceneIndex = GetSceneIndexOfLevel(_level.LevelID, type);
        if (sceneIndex < 0)
            return false;
        RefScene scene = sceneList[sceneIndex];
        List<int> sceneLevels = GetSceneLevels(scene, type);
        if (sceneLevels.Count == 0 || sceneLevels[0] != _level.LevelID)
            return true;
        if (type == AdventureType.DIFFICULTY)
        {
            List<int> normalLevels = GetSceneLevels(scene, AdventureType.NORMAL);
            return normalLevels.Count == 0 || IsPassed(normalLevels[normalLevels.Count - 1]);
        }
        // Hell
        return scene.HellCondition != 0 && IsPassed(scene.HellCondition);
    }

    /// <summary>
    /// Open by the clearing order and by the level's ConditionList (levels to be cleared first).
    /// With _showTip a closed level tells the player so.
    /// </summary>
    public bool IsOpenLevel(RefLevel _level, bool _showTip = false)
    {
        bool open = IsOpenLevelByProgress(_level);
        if (open && _level.ConditionList != null)
        {
            for (int i = 0; i < _level.ConditionList.Count; ++i)
            {
                if (_level.ConditionList[i] != 0 && !IsPassed(_level.ConditionList[i]))
                {
                    open = false;
                    break;
                }
            }
        }
        if (!open && _showTip)
        {
            GameMessage.ShowMessage("LevelNotOpen");
        }
        return open;
    }

    /// <summary>
    /// The level the player plays next in the mode: the first open level not cleared yet, or the
    /// last open level once all are cleared; 0 when none is open.
    /// </summary>
    public int GetCurrentOpenLevel(AdventureType _type)
    {
        int current = 0;
        List<int> modeLevels = GetModeLevels(_type);
        for (int i = 0; i < modeLevels.Count; ++i)
        {
            RefLevel level = RefLevel.GetRefLevel(modeLevels[i]);
            if (level == null || !IsOpenLevel(level))
                break;
            current = modeLevels[i];
            if (!IsPassed(modeLevels[i]))
                break;
        }
        return current;
    }

    /// <summary>The next level of the same mode with the given level type; 0 when there is none.</summary>
    public int GetNextLevelId(int _levelId, LevelType _type)
    {
        RefLevel level = RefLevel.GetRefLevel(_levelId);
        List<int> modeLevels = GetModeLevels(GetLevelType(level));
        int index = modeLevels.IndexOf(_levelId);
        if (index < 0)
            return 0;
        for (int i = index + 1; i < modeLevels.Count; ++i)
        {
            RefLevel next = RefLevel.GetRefLevel(modeLevels[i]);
            if (next != null && next.LevelType == _type)
                return next.LevelID;
        }
        return 0;
    }

    /// <summary>Elite levels are available once the first elite level opens.</summary>
    public bool IsEliteLevelAvailable()
    {
        List<int> modeLevels = GetModeLevels(AdventureType.DIFFICULTY);
        return modeLevels.Count > 0 && IsOpenLevel(RefLevel.GetRefLevel(modeLevels[0]));
    }

    /// <summary>Hell levels are available once the first hell level opens.</summary>
    public bool IsHellLevelAvailable()
    {
        List<int> modeLevels = GetModeLevels(AdventureType.HELL);
        return modeLevels.Count > 0 && IsOpenLevel(RefLevel.GetRefLevel(modeLevels[0]));
    }

    /// <summary>
    /// A scene is open in the mode when it has levels of the mode (hell: a HellCondition) and its
    /// first level of the mode is open by the clearing order.
    /// </summary>
    public bool IsOpenScene(int _sceneIndex, AdventureType _type, bool _showTip)
    {
        bool open = false;
        List<RefScene> scenes = sceneList;
        if (_sceneIndex >= 0 && _sceneIndex < scenes.Count)
        {
            RefScene scene = scenes[_sceneIndex];
            List<int> levels = GetSceneLevels(scene, _type);
            if (levels.Count > 0 && (_type != AdventureType.HELL || scene.HellCondition != 0))
            {
                open = IsOpenLevelByProgress(RefLevel.GetRefLevel(levels[0]));
            }
        }
        if (!open && _showTip)
        {
            GameMessage.ShowMessage("LevelNotOpen");
        }
        return open;
    }

    /// <summary>Index of the furthest scene open in the mode (0 when none is).</summary>
    public int SceneProgress(AdventureType _type)
    {
        int index = 0;
        List<RefScene> scenes = sceneList;
        for (int i = 0; i < scenes.Count; ++i)
        {
            if (IsOpenScene(i, _type, false))
                index = i;
        }
        return index;
    }

    /// <summary>
    /// Stars earned on the scene's normal and elite levels and the state of each of its star rewards.
    /// </summary>
    public SceneRewardInfo GetSceneProgress(int _sceneIndex)
    {
        SceneRewardInfo info = new SceneRewardInfo();
        List<RefScene> scenes = sceneList;
        if (_sceneIndex < 0 || _sceneIndex >= scenes.Count)
            return info;
        RefScene scene = scenes[_sceneIndex];
        info.sceneID = scene.SceneID;
        info.starAmount = GetStarAmount(GetSceneLevels(scene, AdventureType.NORMAL)) + GetStarAmount(GetSceneLevels(scene, AdventureType.DIFFICULTY));

        List<int> received;
        receivedStarReward.TryGetValue(scene.SceneID, out received);
        if (scene.LevelPrizeStar != null)
        {
            for (int i = 0; i < scene.LevelPrizeStar.Count; ++i)
            {
                SceneRewardInfo.RewardInfo reward = new SceneRewardInfo.RewardInfo();
                reward.sceneID = scene.SceneID;
                reward.star = scene.LevelPrizeStar[i];
                reward.rewardID = (scene.LevelPrize != null && i < scene.LevelPrize.Count) ? scene.LevelPrize[i] : 0;
                reward.rewardIndex = i;
                if (received != null && received.Contains(reward.star))
                    reward.rewardState = SceneRewardInfo.RewardState.NOT_EXIST;
                else if (info.starAmount >= reward.star)
                    reward.rewardState = SceneRewardInfo.RewardState.NOT_OPEN;
                else
                    reward.rewardState = SceneRewardInfo.RewardState.NOT_REACH;
                info.starReward.Add(reward);
            }
        }
        return info;
    }

    private int GetStarAmount(List<int> _levels)
    {
        int star = 0;
        for (int i = 0; i < _levels.Count; ++i)
        {
            LevelProgressInfo progress = GetLevelProgress(_levels[i]);
            if (progress != null)
                star += progress.evaluate;
        }
        return star;
    }
    #endregion

    #region Requests
    public void Send_LevelProgressList()
    {
        Session.session.Send(make_C0501_LevelProgressList.Make());
    }

    /// <summary>Buys back today's attempts of the level.</summary>
    public void ResetLevelChallengeCount(int _levelId)
    {
        Session.session.Send(make_C0503_ResetLevelChallengeCount.Make(_levelId));
    }

    public void Send_ReceiveStarReward(int _sceneId, int _star)
    {
        Session.session.Send(make_C0511_ReceiveTripleStarAward.Make(_sceneId, _star));
    }

    public void Send_CleanSweeping(int _levelId, int _count)
    {
        Session.session.Send(make_C0512_CleanSweeping.Make(_levelId, _count));
    }

    public void Send_ReceiveStarRewardList()
    {
        Session.session.Send(make_C0513_ReceiveStarRewardList.Make());
    }

    public void Send_BuySweepTimes(int _buyTimes)
    {
        Session.session.Send(make_C0516_BuySweepTimes.Make(_buyTimes));
    }

    public void Send_C1721_QueryLevelNoteList(int _levelId)
    {
        Session.session.Send(make_C1721_QueryLevelNoteList.Make(_levelId));
    }

    public void Send_C1722_WriteLevelNote(int _levelId, string _content)
    {
        Session.session.Send(make_C1722_WriteLevelNote.Make(_levelId, _content));
    }

    public void Send_C1723_AgreeLevelNote(int _levelId, int _noteId)
    {
        Session.session.Send(make_C1723_AgreeLevelNote.Make(_levelId, _noteId));
    }

    public void Send_C1724_DisAgreeLevelNote(int _levelId, int _noteId)
    {
        Session.session.Send(make_C1724_DisAgreeLevelNote.Make(_levelId, _noteId));
    }
    #endregion

    #region Replies
    private void SetProgress(List<LevelProgress.data> _list)
    {
        for (int i = 0; i < _list.Count; ++i)
        {
            LevelProgressInfo info;
            if (!levelProgress.TryGetValue(_list[i].levelId, out info))
            {
                info = new LevelProgressInfo();
                levelProgress.Add(_list[i].levelId, info);
            }
            info.SetData(_list[i]);
        }
    }

    private void S0501_LevelProgressList(NetworkPacket _msg)
    {
        S_LevelProgressList.data data = _msg.GetPacketData<S_LevelProgressList.data>();
        levelProgress.Clear();
        SetProgress(data.progressList);
        SweepAmount = data.sweepAmount;
        FreeSweepAmount = data.freeSweepAmount;
        UnlimitedSweep = data.unlimitedSweep;
    }

    private void S0502_LevelProgressUpdate(NetworkPacket _msg)
    {
        S_LevelProgressUpdate.data data = _msg.GetPacketData<S_LevelProgressUpdate.data>();
        SetProgress(data.progressList);
    }

    private void S0503_ResetLevelChallengeCount(NetworkPacket _msg)
    {
        S_ResetLevelChallengeCount.data data = _msg.GetPacketData<S_ResetLevelChallengeCount.data>();
        if (data.res != ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            GameMessage.ShowMessage(data.res.ToString());
        }
    }

    private void S0511_ReceiveTripleStarAward(NetworkPacket _msg)
    {
        S_ReceiveTripleStarAward.data data = _msg.GetPacketData<S_ReceiveTripleStarAward.data>();
        if (data.success)
        {
            AddReceivedStarReward(data.sceneId, data.star);
        }
    }

    private void AddReceivedStarReward(int _sceneId, int _star)
    {
        List<int> list;
        if (!receivedStarReward.TryGetValue(_sceneId, out list))
        {
            list = new List<int>();
            receivedStarReward.Add(_sceneId, list);
        }
        if (!list.Contains(_star))
            list.Add(_star);
    }

    private void S0512_CleanSweeping(NetworkPacket _msg)
    {
        S_CleanSweeping.data data = _msg.GetPacketData<S_CleanSweeping.data>();
        if (data.sucess)
        {
            SweepAmount = data.sweepAmount;
        }
    }

    private void S0513_ReceiveStarRewardList(NetworkPacket _msg)
    {
        S_ReceiveStarRewardList.data data = _msg.GetPacketData<S_ReceiveStarRewardList.data>();
        receivedStarReward.Clear();
        for (int i = 0; i < data.rewardList.Count; ++i)
        {
            AddReceivedStarReward(data.rewardList[i].sceneId, data.rewardList[i].star);
        }
    }

    private void S0516_BuySweepTimes(NetworkPacket _msg)
    {
        S_BuySweepTimes.data data = _msg.GetPacketData<S_BuySweepTimes.data>();
        if (data.res != ProtoEnum.GeneralErrorResult.SUCCESS)
        {
            GameMessage.ShowMessage(data.res.ToString());
            return;
        }
        SweepAmount = data.sweepAmount;
        FreeSweepAmount = data.freeSweepAmount;
        UnlimitedSweep = data.unlimitedSweep;
    }
    #endregion

    #region Level notes
    /// <summary>The notes of the level the server listed last; empty before the first query.</summary>
    public List<LevelCommentInfo> GetCommentNotes(int _levelId)
    {
        List<LevelCommentInfo> list;
        if (!commentNotes.TryGetValue(_levelId, out list))
            return new List<LevelCommentInfo>();
        return new List<LevelCommentInfo>(list);
    }

    private LevelCommentInfo FindNote(int _levelId, int _noteId)
    {
        List<LevelCommentInfo> list;
        if (!commentNotes.TryGetValue(_levelId, out list))
            return null;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].comment.noteId == _noteId)
                return list[i];
        }
        return null;
    }

    private static string PraiseKey(int _levelId, int _noteId)
    {
        return string.Format("MyHellLevelPriaise_{0}_{1}", _levelId, _noteId);
    }

    private void S1721_QueryLevelNoteList(NetworkPacket _msg)
    {
        S_QueryLevelNoteList.data data = _msg.GetPacketData<S_QueryLevelNoteList.data>();
        List<LevelCommentInfo> list = new List<LevelCommentInfo>();
        for (int i = 0; i < data.noteList.Count; ++i)
        {
            list.Add(new LevelCommentInfo(data.levelId, data.noteList[i]));
        }
        commentNotes[data.levelId] = list;
    }

    private void S1722_WriteLevelNote(NetworkPacket _msg)
    {
        S_WriteLevelNote.data data = _msg.GetPacketData<S_WriteLevelNote.data>();
        if (data.result == ProtoEnum.WriteLevelNoteResult.Succeed)
        {
            // The new note shows in the level's list once the list comes again.
            Send_C1721_QueryLevelNoteList(data.levelId);
        }
        else
        {
            GameMessage.ShowMessage(data.result.ToString());
        }
    }

    private void S1723_AgreeLevelNote(NetworkPacket _msg)
    {
        S_AgreeLevelNote.data data = _msg.GetPacketData<S_AgreeLevelNote.data>();
        if (data.result != ProtoEnum.AgreeLevelNoteResult.AgreeLevelNoteResult_OK)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        LocalSave.SetBool(PraiseKey(data.levelId, data.noteId), true);
        LevelCommentInfo info = FindNote(data.levelId, data.noteId);
        if (info != null)
            info.comment.agreeNum = data.agreeNum;
    }

    private void S1724_DisAgreeLevelNote(NetworkPacket _msg)
    {
        S_DisAgreeLevelNote.data data = _msg.GetPacketData<S_DisAgreeLevelNote.data>();
        if (data.result != ProtoEnum.AgreeLevelNoteResult.AgreeLevelNoteResult_OK)
        {
            GameMessage.ShowMessage(data.result.ToString());
            return;
        }
        LocalSave.SetBool(PraiseKey(data.levelId, data.noteId), false);
        LevelCommentInfo info = FindNote(data.levelId, data.noteId);
        if (info != null)
            info.comment.agreeNum = data.agreeNum;
    }
    #endregion
}
