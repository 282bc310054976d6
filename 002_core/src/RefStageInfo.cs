/*
 * Maps a scene name to its background music through the shared stageInfo table.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefStageInfo : RefBase 
{
	///<summary>场景名字</summary>
	public string SceneName;
	///<summary>场景音乐</summary>
	public string BgMusic;

	public static Dictionary<string, RefStageInfo> stageInfo = new Dictionary<string, RefStageInfo>();
	
	public override string GetFirstKeyName()
	{
		return "SceneName";
	}
	public override void LoadByLine(Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		this.SceneName = GetString("SceneName");
		this.BgMusic = GetString("BgMusic");
	}
    /// <summary>
    /// Returns null for an unknown scene name and writes an error to the Unity log. A null
    /// sceneName makes TryGetValue throw instead.
    /// </summary>
    public static RefStageInfo GetRefStageInfo(string sceneName)
    {
        RefStageInfo refStageInfo = null;
        stageInfo.TryGetValue(sceneName, out refStageInfo);
        if (refStageInfo == null)
        {
            Debug.LogError("RefStageInfo not find key: " + sceneName);
        }
        return refStageInfo;
    }
}
