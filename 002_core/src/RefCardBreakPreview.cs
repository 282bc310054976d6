/*
 * Holds a break preview row with a display name, a command string, and parallel lists of effect
 * types and values. Rows are kept by ID in cardBreakPreviews and read through GetRef, which logs
 * an error and returns null for unknown IDs.
 */
using System.Collections.Generic;
using UnityEngine;

//卡牌觉醒预览表
public class RefCardBreakPreview : RefBase
{
	//ID
	public int ID;
	//预览类型描述
	public string TypeName;
	//预览类型命令
	public string TypeCommand;
	//预览类型对应的属性类型
	public List<int> EffectType = new List<int>();
	//预览类型值
	public List<int> TypeValue = new List<int>();

	public override string GetFirstKeyName()
	{
		return "ID";
	}

	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		ID = GetInt("ID");
		TypeName = GetString("TypeName");
		TypeCommand = GetString("TypeCommand");
		EffectType = GetList<int>("EffectType", typeof(int));
		TypeValue = GetList<int>("TypeValue", typeof(int));
	}

	public static Dictionary<int, RefCardBreakPreview> cardBreakPreviews = new Dictionary<int, RefCardBreakPreview>();

	public static RefCardBreakPreview GetRef(int _id)
	{
		RefCardBreakPreview cardBreakPreview = null;
		if (!cardBreakPreviews.TryGetValue(_id, out cardBreakPreview))
		{
			Debug.LogError("卡牌觉醒预览表不存在这个ID : " + _id);
		}
		return cardBreakPreview;
	}
}
