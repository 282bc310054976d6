/*
 * Holds a rune config row whose RuneList gives one rune ID per position. RefCard.GetNeedRuneId
 * picks a row through a card's quality list and reads one entry. GetRef logs an error and returns
 * null for unknown IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefCardRune : RefBase
{
    public int ID;
    /// <summary>
    /// 符文等级ID
    /// </summary>
    public List<int> RuneList;

	public override string GetFirstKeyName()
	{
		return "ID";
	}

	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
        ID = GetInt("ID");
        RuneList = GetList<int>("RuneList", typeof(int));
	}

    public static Dictionary<int, RefCardRune> cardrune = new Dictionary<int, RefCardRune>();
    /// <summary>
    /// 获取卡牌符文
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static RefCardRune GetRef(int _id)
    {
        RefCardRune rune = null;
        if (!cardrune.TryGetValue(_id, out rune))
        {
            Debug.LogError("符文表不存在这个ID ： " + _id);
        }
        return rune;
    }



}
