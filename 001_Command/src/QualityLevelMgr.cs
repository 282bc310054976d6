/*
 * Shows or hides a list of high-quality GameObjects according to the device's quality level and
 * hardware class.
 */
using UnityEngine;
using System.Collections.Generic;
using core;

public class QualityLevelMgr : MonoBehaviour
{
    public bool highTest = false;
    public List<GameObject> highQualityGo = new List<GameObject>();


    /// <summary>
    /// Reapplies the stored flag whenever the component is enabled; null entries in the list are
    /// skipped.
    /// </summary>
    public void OnEnable()
    {
        foreach (GameObject go in highQualityGo)
        {
            if (go != null)
            {
                go.SetActive(highTest);
            }
        }
    }

	public void SetQuality() {
        // This sets the field, so OnEnable applies the value chosen here.
        highTest = false;

        // Mid quality and above turn the objects on and lower levels turn them off, so GQL_HIGH
        // gives true, but non-high hardware forces false regardless of level.
        switch (PluginSingleton<QualitySetting>.Instance.GetQualityLevel())
        {
			case GameQualityLevel.GQL_MID:
			case GameQualityLevel.GQL_HIGH:
			case GameQualityLevel.GQL_PERFECT:
            case GameQualityLevel.GQL_ULTRA:
                highTest = true;
                break;
            default:
                highTest = false;
                break;
        }
        if (!PluginSingleton<QualitySetting>.Instance.IsHighHardware())
            highTest = false;

        foreach (GameObject go in highQualityGo)
        {
            if (go != null)
            {
                go.SetActive(highTest);
            }
        }
    }

    public void Clear()
    {
        // Only forgets the objects; their current active state is left as it is.
        highQualityGo.Clear();
    }
}
