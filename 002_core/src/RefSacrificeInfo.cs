/*
 * Holds per-count sacrifice rows keyed by FrequencyID and sums their crystal costs and gold
 * returns over a run of consecutive counts. A lookup that misses falls back to the last loaded
 * row, so counts past the end of the table keep using that row's values.
 */
using System.Collections.Generic;

public class RefSacrificeInfo : RefBase
{
    public int FrequencyID;//玩家活动alter number;example : "10" any player alter number is 10
    public int CrystalCost;//鉴定消耗祭魂石
    public int GoldCount;//return gold
    public int CriticalChance;//重击概率
    public int CriticalTimes;//重击倍数
    public RefSacrificeInfo(){
    }
	
    public static Dictionary<int, RefSacrificeInfo> sacrificeInfo = new Dictionary<int, RefSacrificeInfo>();

    public override string GetFirstKeyName(){
        return "FrequencyID";
    }

    public override void LoadByLine(Dictionary<string, string> _value, int _line)
    {
        base.LoadByLine(_value, _line);
        FrequencyID = GetInt("FrequencyID");
        CrystalCost = GetInt("CrystalCost");
        GoldCount = GetInt("GoldCount");
        CriticalChance = GetInt("CriticalChance");
        CriticalTimes = GetInt("CriticalTimes");
    }

    public static RefSacrificeInfo GetRefSacrificeInfo(int _frequencyID)
    {
		RefSacrificeInfo _ref = null;
        sacrificeInfo.TryGetValue(_frequencyID, out _ref);
        // On a miss, the last entry in the dictionary's enumeration order is returned instead.
        // Only an empty table gives null, after logging.
        if (_ref == null)
        {
            List<RefSacrificeInfo> list = new List<RefSacrificeInfo>(sacrificeInfo.Values);
            int count = list.Count;
            if (count != 0)
            {
                _ref = list[count - 1];
            }
            else
            {
                UnityEngine.Debug.LogError("RefSacrificeInfo 表格找不到 key:" + _frequencyID + "    找数值策划");
            }

        }

        return _ref;
    }

    /// <summary>
    /// 传入祭祀次数和连续祭祀次数 ，返回连续祭祀次数总消耗水晶
    /// </summary>
    /// <param name="_multi"></param>
    public static int GetSacrificeTotalCost(int _frequencyID, int _multi)
    {
        int cost = 0;
        if (_multi == 0)
        {
            return cost;
        }
        if(_multi == 1)
        {
            RefSacrificeInfo _info = GetRefSacrificeInfo(_frequencyID);
            cost = _info.CrystalCost;
        }
        else
        {
            // Rows FrequencyID through FrequencyID+_multi-1 are summed: _frequencyID 3 with _multi
            // 2 adds the CrystalCost of rows 3 and 4. The single-count branch gives the same
            // result as one pass of this loop. A negative _multi skips the loop and returns 0.
            int nextId = _frequencyID;
            for (int i = 0; i < _multi; i++)
            {
                RefSacrificeInfo _info = GetRefSacrificeInfo(nextId);
                cost = cost + _info.CrystalCost;
                ++nextId;
            }
        }
        return cost;
    }

  
    /// <summary>
    /// 传入祭祀次数和连续祭祀次数 ，返回连续祭祀次数总收益
    /// </summary>
    /// <param name="_multi"></param>
    public static int GetGetSacrificeTotalGain(int _frequencyID, int _multi)
    {
        int gain = 0;
        if (_multi == 0)
        {
            return gain;
        }
        if (_multi == 1)
        {
            RefSacrificeInfo _info = GetRefSacrificeInfo(_frequencyID);
            gain = _info.GoldCount;
        }
        else
        {
            // Same walk as the cost sum but adding GoldCount, so each ID past the end of the table
            // adds the fallback row's gold.
            int nextId = _frequencyID;
            for (int i = 0; i < _multi; i++)
            {
                RefSacrificeInfo _info = GetRefSacrificeInfo(nextId);
                gain = gain + _info.GoldCount;
                ++nextId;
            }
        }
        return gain;
    }
}
