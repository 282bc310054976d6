// Stand-in for the NGUI toolkit: UIRoot, the top of a UI hierarchy.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // The enabled roots, oldest first.
    public static List<UIRoot> list = new List<UIRoot>();

    // Height of the virtual screen the UI is laid out for.
    public int manualHeight = 720;

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
