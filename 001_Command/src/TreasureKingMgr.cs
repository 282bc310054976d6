using System.Collections.Generic;
using c2g;
using CrystalNetClient;

/// <summary>
/// Client-side state of the treasure king activity: the cards on show (a pick that matches one
/// scores), the cards to pick from, the score and its reward thresholds. The panel reply (12, 133)
/// carries the whole state; the pick reply (12, 134) tells which pick scored, so the window can play
/// the score animation from the old score to the new one.
/// </summary>
public class TreasureKingMgr : PluginSingleton<TreasureKingMgr>
{
    public string titleName = string.Empty;
    public int curScore = 0;
    public int maxScore = 1;
    public int curGroup = 0;
    public List<core.TreasureCardInfo.data> showCardList = new List<core.TreasureCardInfo.data>();
    public List<int> selectCardList = new List<int>();
    public List<core.UniformItem.data> rewardList = new List<core.UniformItem.data>();

    /// <summary>The pick slot of the last pick, 0 to 4.</summary>
    public int lastSelectIndex = 0;
    /// <summary>Score and group before the last pick.</summary>
    public int lastSelectScore = 0;
    public int lastSelectGroup = 0;
    /// <summary>Set when a refresh was asked for; the window plays the refresh effect on the next panel.</summary>
    public bool needRefreshSelectCard = false;

    public void Init()
    {
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 133, OnTreasureKingPanel, true);
        PluginSingleton<ProtolHandler>.Instance.RegisterHandler(12, 134, OnTreasureSelectCard, true);
    }

    public void Clear()
    {
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 133, OnTreasureKingPanel);
        PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(12, 134, OnTreasureSelectCard);
        titleName = string.Empty;
        curScore = 0;
        maxScore = 1;
        curGroup = 0;
        showCardList.Clear();
        selectCardList.Clear();
        rewardList.Clear();
        lastSelectIndex = 0;
        lastSelectScore = 0;
        lastSelectGroup = 0;
        needRefreshSelectCard = false;
    }

    /// <summary>
    /// True when a score reward is reached and not yet fetched.
    /// </summary>
    public bool HasReward()
    {
        foreach (core.UniformItem.data reward in rewardList)
        {
            if (reward.state == 0 && curScore >= reward.score)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The highest reward threshold that the last pick passed (above the score before the pick, at
    /// or below the score now); null when the pick reached none.
    /// </summary>
    public core.UniformItem.data GetCurReward()
    {
        core.UniformItem.data result = null;
        foreach (core.UniformItem.data reward in rewardList)
        {
            if (reward.score > lastSelectScore && reward.score <= curScore
                && (result == null || reward.score > result.score))
            {
                result = reward;
            }
        }
        return result;
    }

    void OnTreasureKingPanel(NetworkPacket _msg)
    {
        S_TreasureKingPanel.data data = _msg.GetPacketData<S_TreasureKingPanel.data>();
        titleName = data.titleName;
        curScore = data.curScore;
        maxScore = data.maxScore > 0 ? data.maxScore : 1;
        curGroup = data.curGroup;
        showCardList.Clear();
        showCardList.AddRange(data.showCardList);
        selectCardList.Clear();
        selectCardList.AddRange(data.selectCardList);
        rewardList.Clear();
        rewardList.AddRange(data.rewardList);
    }

    void OnTreasureSelectCard(NetworkPacket _msg)
    {
        S_TreasureSelectCard.data data = _msg.GetPacketData<S_TreasureSelectCard.data>();
        if (!data.success)
        {
            return;
        }
        lastSelectIndex = data.index;
        lastSelectScore = curScore;
        lastSelectGroup = curGroup;
        curScore = data.score;
        curGroup = data.group;
    }

    public void SendTreasureSelectCard(int _cardId, int _index)
    {
        Session.session.Send(make_C0c86_TreasureSelectCard.Make(_cardId, _index));
    }

    public void SendTreasureRefreshCard()
    {
        needRefreshSelectCard = true;
        Session.session.Send(make_C0c87_TreasureRefreshCard.Make());
    }

    public void SendTreasureGetReward()
    {
        Session.session.Send(make_C0c88_TreasureGetReward.Make());
    }
}
