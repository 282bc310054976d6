/*
 * Adds a builder to the base state: to creates a transition from this state to a target, stores it
 * on this state and returns it.
 */
using UnityEngine;

public class CardAwakeEffectState : fsm.State
{
    public CardAwakeEffectState(string _name, fsm.State _parent = null) : base(_name, _parent) { }

    public CardAwakeEffectTransition to(CardAwakeEffectState _targetState)
    {
        CardAwakeEffectTransition t = new CardAwakeEffectTransition();
        t.source = this;
        t.target = _targetState;
        transitionList.Add(t);
        return t;
    }
}
