using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Focus-fire notices of a dungeon stage: Init when the stage loads, Release when it is left;
/// the pause window hides the notices that are showing.
/// </summary>
public class ConvergeFightMgr : Singleton<ConvergeFightMgr>
{
    private List<GameObject> focusNotices = new List<GameObject>();

    public void Init()
    {
        focusNotices.Clear();
    }

    public void HideFocusNotices()
    {
        foreach (GameObject notice in focusNotices)
        {
            if (notice != null)
                notice.SetActive(false);
        }
    }

    public void Release()
    {
        HideFocusNotices();
        focusNotices.Clear();
    }
}
