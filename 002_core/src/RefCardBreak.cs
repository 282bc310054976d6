/*
 * Holds a break-type row whose QualityValue thresholds map a numeric property value to a card
 * quality through GetQuality. Rows are found by BreakTypeID in the static cardBreaks dictionary,
 * and GetRef logs an error and returns null for unknown IDs.
 */
using System.Collections.Generic;
using UnityEngine;
public class RefCardBreak : RefBase
{
    public int BreakTypeID;
    public List<int> QualityValue;

    public static Dictionary<int, RefCardBreak> cardBreaks = new Dictionary<int, RefCardBreak>();

	public override string GetFirstKeyName()
	{
		return "BreakTypeID";
	}

	public override void LoadByLine (Dictionary<string, string> _value, int _line)
	{
		base.LoadByLine(_value, _line);
		BreakTypeID = GetInt("BreakTypeID");
		QualityValue = GetList<int> ("QualityValue", typeof(int));
	}

    public static RefCardBreak GetRef(int _id)
    {
        RefCardBreak cardBreak = null;
        if (!cardBreaks.TryGetValue(_id, out cardBreak))
        {
            Debug.LogError("卡牌觉醒突破表不存在这个ID: "+_id);
        }
        return cardBreak;
    }

    public CardQuality_Type GetQuality(int _proValue)
    {
        int lowIndex = 0;
        // Finds the band where QualityValue[i] < value <= QualityValue[i+1] and returns quality
        // i+1, so with [0,100,200,300] a value of 150 gives 2. Values at or below the first
        // threshold, or above the last, fall through to quality 1.
        for (int i = 0; i < QualityValue.Count - 1;i++)
        {
            if (_proValue>QualityValue[i] && _proValue<=QualityValue[i + 1])
            {
                lowIndex = i;
                break;
            }
        }

        return (CardQuality_Type)(lowIndex+1);
    }
}
