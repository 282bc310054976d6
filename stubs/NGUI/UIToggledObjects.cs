// Stand-in for the NGUI toolkit: UIToggledObjects, which shows its activate objects and hides its deactivate objects
// while the toggle beside it is on, and the reverse while it is off (a tab's content).
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    void Awake()
    {
        EventDelegate.Add(GetComponent<UIToggle>().onChange, Toggle);
    }

    public void Toggle()
    {
        bool val = UIToggle.current.value;
        if (!enabled) return;
        for (int i = 0; i < activate.Count; ++i) NGUITools.SetActive(activate[i], val);
        for (int i = 0; i < deactivate.Count; ++i) NGUITools.SetActive(deactivate[i], !val);
    }
}
