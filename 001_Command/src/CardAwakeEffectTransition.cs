/*
 * A transition that fires when its trigger is set, clearing the flag as it fires so it passes
 * once, or else when the optional condition given to when returns true.
 */
using UnityEngine;

public class CardAwakeEffectTransition : fsm.Transition
{
    public bool trigger;

    private System.Func<bool> onDoCheck;

    public CardAwakeEffectTransition()
    {
        onCheck = OnCheck;
    }

    public CardAwakeEffectTransition when(System.Func<bool> _onCheck = null)
    {
        onDoCheck = _onCheck;
        return this;
    }

    private bool OnCheck()
    {
        if (trigger)
        {
            trigger = false;
            return true;
        }
        else if (onDoCheck != null)
        {
            return onDoCheck();
        }

        return false;
    }
}
