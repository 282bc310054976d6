/*
 * Singleton that keeps the client's endless-level state in step with the server. Init registers
 * one handler per response message and Clear removes the same six, so Init must run before replies
 * arrive and each pair must be changed together. The query handler replaces progressInfo and
 * derives the sweep end time and the sweep start level from it. The other handlers show failures
 * or patch that cached state. Send methods only emit requests, whose results arrive later through
 * the handlers, and the helpers compute sweep finish cost, last-level checks and reward levels.
 */
using System.Collections.Generic;
using c2g;
using core;
using UnityEngine;

public class EndlessLevelMgr : PluginSingleton<EndlessLevelMgr>
{
    public const int Level_Count_Per_Dream = 5;
    /// <summary>
    /// Stored in PlayerPrefs under this key; a successful reset writes 0 to it.
    /// </summary>
    public static string ENDLESSLEVEL_DONE_KEY = "EndlessLevel_LstDreamEnd_";
    public EndlessLevelInfo progressInfo;
    /// <summary>
    /// Local-clock end time, set to Now plus sweepRemainTime seconds when a query reports an active
    /// sweep. It is not touched otherwise, so it can hold a stale value.
    /// </summary>
    public System.DateTime sweepEndTime;
    public int totalLeftTime;
    public int curSweepStartLevel;
    /// <summary>
    /// These use 0 to mean not loaded yet. The properties below fill them from RefVIP on first read
    /// and cache them, and if the config also gives 0 the lookup repeats on every read.
    /// </summary>
    int sweepOpenLevel = 0;
    int immediateCleanSweepOpenLevel = 0;
    public List<ArenaOpponentInfo> rankInfoList = new List<ArenaOpponentInfo>();

    public int MAX_ENDLESSLEVEL_SIZE
    {
        get { return RefEndlessLevel.endlessLevels.Count; }
    }

    /// <summary>
    /// 无尽挑战每日次数，在VIP的可挑战次数的基础上再加上馈赠福利的次数
    /// </summary>
    public int DailyChallengeTimes
    {
        get
        {
            // Starts from the player's VIP-level allowance. During a double-challenge event with
            // endless enabled, the VIP 0 allowance is added once more, so 3 plus 2 gives 5.
            int vipCount = PluginSingleton<PlayerInforMgr>.Instance.playerInfo.vipLevel.EndlessRefreshCount;
            if (PluginSingleton<ActivityMgr>.Instance.isDoubleChallenge &&
                PluginSingleton<ActivityMgr>.Instance.doubleChallengeData.endlessLvOpen == 1)
            {
                vipCount += RefVIP.GetRefVIPInfo(0).EndlessRefreshCount;
            }

            return vipCount;
        }
    }

    public int SweepOpenLevel
    {
        get
        {
            if (sweepOpenLevel == 0)
            {
                sweepOpenLevel = RefVIP.GetEndlessSweepUnlockLevel();
            }

            return sweepOpenLevel;
        }
    }

    public int ImmediateCleanSweepOpenLevel
    {
        get
        {
            if (immediateCleanSweepOpenLevel == 0)
            {
                immediateCleanSweepOpenLevel = RefVIP.GetImmediateCleanEndlessSweep();
            }

            return immediateCleanSweepOpenLevel;
        }
    }

    public void Init()
    {
        // Every id pair and handler registered here must be unregistered with the same pair in
        // Clear, or a stale handler stays attached after Clear.
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 64, OnS0540_QueryEndlessInfo, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 70, OnS0546_QueryEndlessRankingList, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 71, OnS0547_SweepEndless, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 72, OnS0548_FinishEndlessSweep, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 73, OnS0549_ReceivesSweepEndlessPrize, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(5, 74, OnS054a_ResetEndlessLevel, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 64, OnS0540_QueryEndlessInfo);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 70, OnS0546_QueryEndlessRankingList);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 71, OnS0547_SweepEndless);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 72, OnS0548_FinishEndlessSweep);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 73, OnS0549_ReceivesSweepEndlessPrize);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(5, 74, OnS054a_ResetEndlessLevel);
    }


    #region ---- handle packet ----

    void OnS0540_QueryEndlessInfo(CrystalNetClient.NetworkPacket _msg)
    {
        S_QueryEndlessInfo.data data = _msg.GetPacketData<S_QueryEndlessInfo.data>();
        // A fresh EndlessLevelInfo replaces the old one, so code holding the previous object does
        // not see the new data.
        progressInfo = new EndlessLevelInfo(data.info);
        if (progressInfo.data.sweepStatus)
        {
            // The sweep timing fields are only refreshed while a sweep runs; otherwise they keep
            // their earlier values.
            totalLeftTime = progressInfo.data.sweepRemainTime;
            sweepEndTime = System.DateTime.Now.AddSeconds(progressInfo.data.sweepRemainTime);
        }

        if (progressInfo.data.waitSweepReward)
        {
            // With a reward waiting, the sweep start level is the one after beginSweepLevel, so 10
            // gives 11.
            curSweepStartLevel = progressInfo.data.beginSweepLevel + 1;
        }

        // resetCount is passed to the challenge window's red tag for the Endless entry.
        PluginSingleton<ChallengeMgr>.Instance.SetRedTag(ChallengeWindow.ChallengeType.Endless, progressInfo.data.resetCount);
    }

    void OnS0546_QueryEndlessRankingList(CrystalNetClient.NetworkPacket _msg)
    {
        S_QueryEndlessRankingList.data data = _msg.GetPacketData<S_QueryEndlessRankingList.data>();
        rankInfoList.Clear();
        // Rank is the 1-based position in the server's list, so the list order is taken as the
        // ranking.
        for (int i = 0; i < data.current.Count; i++)
        {
            ArenaOpponentInfo opponentInfo = new ArenaOpponentInfo();
            opponentInfo.SetData(data.current[i], i + 1);
            rankInfoList.Add(opponentInfo);
        }
    }

    void OnS0547_SweepEndless(CrystalNetClient.NetworkPacket _msg)
    {
        S_SweepEndless.data data = _msg.GetPacketData<S_SweepEndless.data>();
        // On failure a fly-up notice is shown and the cached state is left unchanged.
        if (!data.success)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("ReapFail"), MessageWindowType.FlyUp);
            return;
        }

        // Uses the cached currentLevel, so progressInfo must have been filled by an earlier query
        // or this throws.
        curSweepStartLevel = progressInfo.data.currentLevel + 1;
    }

    void OnS0548_FinishEndlessSweep(CrystalNetClient.NetworkPacket _msg)
    {
        S_FinishSweepEndless.data data = _msg.GetPacketData<S_FinishSweepEndless.data>();
        if (!data.success)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("ImmediatelyStopReapFail"), MessageWindowType.FlyUp);
            return;
        }
    }

    void OnS0549_ReceivesSweepEndlessPrize(CrystalNetClient.NetworkPacket _msg)
    {
        S_ReceiveSweepEndlessPrize.data data = _msg.GetPacketData<S_ReceiveSweepEndlessPrize.data>();
        if (!data.success)
        {
            GameMessage.ShowSystemNotice(GameMessage.GetLang("GetReapRwdFail"), MessageWindowType.FlyUp);
            return;
        }
    }

    private void OnS054a_ResetEndlessLevel(CrystalNetClient.NetworkPacket _msg)
    {
        S_ResetEndlessLevel.data data = _msg.GetPacketData<S_ResetEndlessLevel.data>();
        if (!data.success)
        {
            GameMessage.ShowMessage("RepeatEndlessLevelFail");
            return;
        }

        // Clears the stored marker and patches the cache locally to level 0 and alive. Other
        // fields such as resetCount keep their old values until the next query.
        PlayerPrefs.SetInt(ENDLESSLEVEL_DONE_KEY, 0);
        progressInfo.isDead = false;
        progressInfo.data.currentLevel = 0;
    }

    #endregion


    #region ---- send packet ----

    public void Send_QueryEndlessInfo()
    {
        // The reply is handled by OnS0540_QueryEndlessInfo once Init has registered it.
        Session.session.Send(make_C0540_QueryEndlessInfo.Make());
    }

    public void Send_QueryEndlessRankingList()
    {
        Session.session.Send(make_C0546_QueryEndlessRankingList.Make());
    }

    public void Send_SweepEndless()
    {
        Session.session.Send(make_C0547_SweepEndless.Make());
    }

    public void Send_FinishEndlessSweep()
    {
        Session.session.Send(make_C0548_FinishSweepEndless.Make());
    }

    public void Send_ReceiveSweepEndlessPrize()
    {
        Session.session.Send(make_C0549_ReceiveSweepEndlessPrize.Make());
    }

    public void Send_ResetEndlessLevel()
    {
        Session.session.Send(make_C054a_ResetEndlessLevel.Make());
    }

    #endregion

    /// <summary>
    /// 判断是否已到达最后一层
    /// </summary>
    public bool CheckReachLast(int _curLayer)
    {
        // The top level is the ID of the last entry in the dictionary's value order. An empty
        // config makes the index count - 1 equal -1, which throws.
        var endlessLevels = new List<RefEndlessLevel>(RefEndlessLevel.endlessLevels.Values);
        int count = endlessLevels.Count;
        return _curLayer >= endlessLevels[count - 1].ID;
    }

    public int CalculateFinishSweep(int _left)
    {
        // Rounds seconds up to whole minutes, then multiplies by the per-minute crystal factor:
        // 125 s is 2+1=3 minutes and 120 s is 2; 0 s costs 0.
        return ((_left % 60 == 0) ? (_left / 60) : (_left / 60 + 1)) *
               RefFactor.GetRefFactor("EndlessSweepCrystalCost").Value;
    }

    public List<int> GetHasRewardLayerList(int _startLevel, int _endLevel)
    {
        List<int> result = new List<int>();
        // The range is inclusive. Levels with no endless config, no level config or a Reward of 0
        // are skipped, and a start above the end gives an empty list.
        for (int level = _startLevel; level <= _endLevel; level++)
        {
            RefEndlessLevel endlessLevel = RefEndlessLevel.GetRef(level);
            if (endlessLevel == null) continue;
            RefLevel levelInfo = RefLevel.GetRefLevel(endlessLevel.LevelID);
            if (levelInfo == null) continue;
            if (levelInfo.Reward == 0) continue;
            result.Add(level);
        }

        return result;
    }
}
