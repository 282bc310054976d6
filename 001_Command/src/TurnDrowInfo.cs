using System.Collections.Generic;

/// <summary>
/// The turntable draw: its panel (time and prices), the tiles, the last tile won and the news of
/// other players' wins.
/// </summary>
public class TurnDrowInfo
{
    public core.TurnDrawPanelInfo.data turnDrawPanelInfo = new core.TurnDrawPanelInfo.data();
    public string turnDrawLuckName = string.Empty;
    public int lastAid;
    public List<DrawItemInfo> turnDrawList = new List<DrawItemInfo>();
    public List<core.TurnDrawName.data> turnDrawNameList = new List<core.TurnDrawName.data>();

    public void SetData(c2g.S_TurnDrawPanel.data _data)
    {
        if (_data.panelInfo != null)
            turnDrawPanelInfo = _data.panelInfo;
        turnDrawLuckName = _data.luckName;
        lastAid = _data.lastAid;
        turnDrawList.Clear();
        for (int i = 0; i < _data.drawList.Count; i++)
            turnDrawList.Add(new DrawItemInfo(_data.drawList[i]));
        turnDrawNameList.Clear();
        turnDrawNameList.AddRange(_data.nameList);
    }
}
