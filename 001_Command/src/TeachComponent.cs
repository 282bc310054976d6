/*
 * Runs its callback list on the first click, then removes itself, so later clicks do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeachComponent : MonoBehaviour
{
    public List<EventDelegate> CallBack = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(CallBack);
        Destroy(this);
    }
}
