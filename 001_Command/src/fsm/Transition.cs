using System;

namespace fsm
{
    /// <summary>
    /// An edge from source to target, taken on the tick where onCheck returns true.
    /// </summary>
    public class Transition
    {
        public State source;
        public State target;
        public Func<bool> onCheck;

        public virtual bool Check()
        {
            return onCheck != null && onCheck();
        }

        /// <summary> Called by the machine as the edge is taken, between the exit and the enter. </summary>
        public virtual void OnTransition()
        {
        }
    }
}
