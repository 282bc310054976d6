/*
 * Stores one story trigger row that links a level, a WinMsgType trigger condition, a pause flag
 * and a dialogue ID, kept in the shared storyline table by ID.
 */
using System.Collections.Generic;

public class RefStorylineData : RefBase 
{
	///<summary>ID</summary>
	public int ID;
	///<summary>关卡ID</summary>
	public int LevelID;
	///<summary>触发条件</summary>
	public WinMsgType TriggerCondition;
	///<summary>是否暂停</summary>
	public bool PauseGame;
	///<summary>对话ID</summary>
	public int DialogueID;

	public static Dictionary<int, RefStorylineData> storyline = new Dictionary<int, RefStorylineData>();
	
	public override string GetFirstKeyName()
	{
		return "ID";
	}
	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		this.ID = GetInt("ID");
		this.LevelID = GetInt("LevelID");
		this.PauseGame = GetBool("PauseGame");
		this.TriggerCondition = (WinMsgType)(int)GetEnum("TriggerCondition", typeof(WinMsgType));
		this.DialogueID = GetInt("DialogueID");
	}
}
