using System.Collections.Generic;

/// <summary>
/// The crystal draw activity: its grids, free draws and the crystal price of one and ten draws.
/// </summary>
public class CrystalDrawInfo : ActivityInfo
{
    public int freeDrawNum;
    public int onceCrystalConsume;
    public int tenCrystalConsume;
    public int pond;
    public string lastWinner = string.Empty;
    public List<core.CrystalDrawAwarded.data> awardedList = new List<core.CrystalDrawAwarded.data>();
    public List<DrawItemInfo> drawItemList = new List<DrawItemInfo>();

    public void SetData(c2g.S_CrystalDrawPanel.data _data)
    {
        SetTime(_data.beginTime, _data.endTime);
        title = _data.title;
        freeDrawNum = _data.freeDrawNum;
        onceCrystalConsume = _data.onceCrystalConsume;
        tenCrystalConsume = _data.tenCrystalConsume;
        pond = _data.pond;
        lastWinner = _data.lastWinner;
        awardedList = new List<core.CrystalDrawAwarded.data>(_data.awardedList);
        drawItemList.Clear();
        for (int i = 0; i < _data.drawItemList.Count; i++)
            drawItemList.Add(new DrawItemInfo(_data.drawItemList[i]));
    }

    /// <summary>
    /// The grid that wins the whole pond, or -1 when there is none.
    /// </summary>
    public int GetFullPondGrid()
    {
        for (int i = 0; i < drawItemList.Count; i++)
        {
            if (drawItemList[i].isFullPond)
                return drawItemList[i].grid;
        }
        return -1;
    }
}
