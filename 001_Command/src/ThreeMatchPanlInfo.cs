/*
 * Holds the three-match panel's data: boxes, play counts, rankings, per-colour scores and reward
 * lists. SetScore derives this round's score gain from the previous total, and SetRank orders
 * rankings highest score first. GetRewardList turns prize messages into RewardStruct lists.
 * GetLinkPrzie also starts a coroutine on CoDelegator that announces each reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using core.Puzzle;
using core.ProtoEnum;

/// <summary>
/// 三消面板数据
/// </summary>
public class ThreeMatchPanlInfo
{
    public List<TreaureBox> boxList;
    public int times;
    public int boughtTimes;
    public List<PuzzleRank> rankList;
    public int allScore;
    public int nowHitTimes;
    public int nowAddScore;
    public Dictionary<PuzzleColor, int> scoreList = new Dictionary<PuzzleColor, int>();
    public List<RewardStruct> rewardLogList = new List<RewardStruct>();
    public List<RewardStruct> nowReward = new List<RewardStruct>();

    /// <summary>
    /// 设置各颜色积分
    /// </summary>
    public void SetScore(int _blue, int _red, int _purple)
    {
        // Cleared first because Dictionary.Add throws on a key that is already present.
        scoreList.Clear();
        scoreList.Add(PuzzleColor.Blue, _blue);
        scoreList.Add(PuzzleColor.Red, _red);
        scoreList.Add(PuzzleColor.Purple, _purple);
        int totalScore = _blue + _red + _purple;
        // The gain is computed before allScore is overwritten. For example, an old total of 100
        // and new scores of 40, 50 and 30 give 120, so nowAddScore is 20, or 0 when nowHitTimes is
        // 0.
        nowAddScore = nowHitTimes == 0 ? 0 : totalScore - allScore;
        allScore = totalScore;
    }

    /// <summary>
    /// 设置排行（按积分从高到低）
    /// </summary>
    public void SetRank(List<PuzzleRank> _ranks)
    {
        rankList = _ranks;
        // Sorts the passed list in place and keeps a reference to it; List.Sort is not stable, so
        // equal scores may come out in any order.
        rankList.Sort(RankSort);
    }

    public int RankSort(PuzzleRank rank1, PuzzleRank rank2)
    {
        // Comparing rank2 against rank1 reverses the usual order, giving descending scores.
        return rank2.score.CompareTo(rank1.score);
    }

    public void GetLinkPrzie(PuzzlePrize _prize)
    {
        List<RewardStruct> rwdList = GetRewardList(_prize);
        nowReward = rwdList;
        CoDelegator.Instance.StartCoroutine(ShowLinkReward(rwdList));
    }

    private IEnumerator ShowLinkReward(List<RewardStruct> list)
    {
        string showMessage = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            showMessage = GameMessage.GetLang("threeMatchRewardNotice", GameMessage.GetLang(list[i].itemName), list[i].count);
            GameMessage.ShowSystemNotice(showMessage, MessageWindowType.Notice);
            // Notices are spaced one second apart. The score notice follows one further second
            // after the last reward and reads nowHitTimes and nowAddScore as they are at that
            // moment.
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);
        showMessage = GameMessage.GetLang("threeMatchScoreNow", nowHitTimes, nowAddScore);
        GameMessage.ShowSystemNotice(showMessage, MessageWindowType.Notice);
    }

    public void getLinkLogPrize(List<PuzzlePrize> _prizeList)
    {
        for (int i = 0; i < _prizeList.Count; i++)
        {
            nowReward = GetRewardList(_prizeList[0]);
            rewardLogList = GetRewardList(_prizeList[1]);
        }
    }

    public List<RewardStruct> GetRewardList(PuzzlePrize _reward)
    {
        List<RewardStruct> rwdList = new List<RewardStruct>();
        // Slots with a zero count are skipped. Slots two and three are merged into an existing
        // entry with the same ItemID, so item 5 ×10 and item 5 ×3 become one entry of 13.
        if (_reward.uItemCount1 != 0)
        {
            RefUniformItem item1 = RefUniformItem.GetRef(_reward.uItemID1);
            RewardStruct rwd1 = new RewardStruct(item1, _reward.uItemCount1);
            rwdList.Add(rwd1);
        }
        if (_reward.uItemCount2 != 0)
        {
            RefUniformItem item2 = RefUniformItem.GetRef(_reward.uItemID2);
            RewardStruct rwd2 = new RewardStruct(item2, _reward.uItemCount2);
            bool merged = false;
            for (int i = 0; i < rwdList.Count; i++)
            {
                if (rwdList[i].ItemID == rwd2.ItemID)
                {
                    rwdList[i] = new RewardStruct(item2, rwdList[i].count + _reward.uItemCount2);
                    merged = true;
                }
            }
            if (!merged)
            {
                rwdList.Add(rwd2);
            }
        }
        if (_reward.uItemCount3 != 0)
        {
            RefUniformItem item3 = RefUniformItem.GetRef(_reward.uItemID3);
            RewardStruct rwd3 = new RewardStruct(item3, _reward.uItemCount3);
            bool merged = false;
            for (int i = 0; i < rwdList.Count; i++)
            {
                if (rwdList[i].ItemID == rwd3.ItemID)
                {
                    rwdList[i] = new RewardStruct(item3, rwdList[i].count + _reward.uItemCount3);
                    merged = true;
                }
            }
            if (!merged)
            {
                rwdList.Add(rwd3);
            }
        }
        return rwdList;
    }
}
