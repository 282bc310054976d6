/*
 * Maps each level to the experience needed to leave it. It converts between levels and total
 * experience by walking upward from level 1 through GetUpgradeExp.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefCardExp:RefBase
{
    //等级
    public int Level;
    //升级经验
    public int UpExp;

	public override string GetFirstKeyName()
	{
		return "Level";
	}

	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		Level = GetInt("Level");
		UpExp = GetInt("UpExp");
	}

	public static Dictionary<int, RefCardExp> cardexp = new Dictionary<int, RefCardExp>();

	/// <summary>
	/// 返回当前等级所需经验值
	/// </summary>
	/// <param name="_level">当前等级</param>
	/// <returns></returns>
    public static int GetUpgradeExp(int _level)
    {
		RefCardExp cardExp = null;
		if (!cardexp.TryGetValue(_level, out cardExp))
		    return int.MaxValue;

		return cardExp.UpExp;
    }
    
	/// <summary>
	/// 获取从1级升到某个等级需要的经验
	/// </summary>
	/// <param name="_level">级别</param>
	/// <returns></returns>
    public static int GetTotalExp(int _level)
    {
		int totalExp = 0;
		// Sums the costs of levels 1 through _level - 1, so _level must be at least 1. With 100
		// for level 1 and 200 for level 2, GetTotalExp(3) is 300 and GetTotalExp(1) is 0.
		for (int i = 1; i != _level; i++)
		{
			totalExp += GetUpgradeExp(i);
		}
		return totalExp;
    }

	/// <summary>
	/// 通过总经验获取等级
	/// </summary>
	/// <param name="_totalExp">经验.</param>
	/// <returns></returns>
	public static int GetLevelByExp(int _totalExp)
	{
		int level = 1;
		// Subtracts each level's cost while enough remains. With costs 100 and 200, a total of 250
		// gives level 2, and the 150 left over is dropped. The climb also stops once level reaches
		// HeroMaxLevel.
		while (_totalExp >= GetUpgradeExp(level))
		{
			_totalExp -= GetUpgradeExp(level);
			level++;
            if (level >= PluginSingleton<GeneralDefine>.Instance.HeroMaxLevel)
            {
                break;
            }
		}
		return level;
	}
}
