using System;
using System.Collections.Generic;

namespace fsm
{
    /// <summary>
    /// One state of a state machine. The machine calls onEnter(from, to) when it comes in,
    /// onAction(state) on every tick while it stays, and onExit(from, to) when it leaves; the
    /// transitions in transitionList are checked in the order they were added.
    /// </summary>
    public class State
    {
        public string name;
        public State parent;
        public List<Transition> transitionList = new List<Transition>();
        public List<State> children = new List<State>();

        public Action<State, State> onEnter;
        public Action<State, State> onExit;
        public Action<State> onAction;

        public State(string _name, State _parent = null)
        {
            name = _name;
            parent = _parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        public virtual void OnEnter(State _from, State _to)
        {
            if (onEnter != null)
            {
                onEnter(_from, _to);
            }
        }

        public virtual void OnExit(State _from, State _to)
        {
            if (onExit != null)
            {
                onExit(_from, _to);
            }
        }

        public virtual void OnAction()
        {
            if (onAction != null)
            {
                onAction(this);
            }
        }
    }
}
