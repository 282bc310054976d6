/*
 * Ties the launcher's return action to closing this window while it is open, and unhooks it before
 * it closes.
 */
using System.Collections.Generic;
using UnityEngine;
public class LevelRuleWindow : BaseWindowWrapper<LevelRuleWindow> {
    protected override void OnPreOpen ()
    {
        base.OnPreOpen ();
        EventDelegate.Add (Launch.OnClickReturn, DoClose);
    }

    protected override void OnPreClose ()
    {
        base.OnPreClose ();
        EventDelegate.Remove (Launch.OnClickReturn, DoClose);
    }
}
