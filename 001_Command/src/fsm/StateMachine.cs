namespace fsm
{
    /// <summary>
    /// Runs its child states: Start enters initState (or the first child), each Tick takes the
    /// first transition of the current state whose check passes and then runs the current state's
    /// action. A machine that is not started, or was stopped, does nothing on Tick.
    /// </summary>
    public class StateMachine : State
    {
        public State initState;
        public State currentState;
        public State prevState;
        bool running;

        public StateMachine(string _name, State _parent = null) : base(_name, _parent)
        {
        }

        public bool isRunning
        {
            get { return running; }
        }

        public void Start()
        {
            State first = initState;
            if (first == null && children.Count > 0)
            {
                first = children[0];
            }
            running = true;
            prevState = null;
            currentState = first;
            if (currentState != null)
            {
                currentState.OnEnter(null, currentState);
            }
        }

        public void Stop()
        {
            if (running && currentState != null)
            {
                currentState.OnExit(currentState, null);
            }
            running = false;
            currentState = null;
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        public void Tick()
        {
            if (!running || currentState == null)
            {
                return;
            }
            for (int i = 0; i < currentState.transitionList.Count; i++)
            {
                Transition t = currentState.transitionList[i];
                if (t.target != null && t.Check())
                {
                    State from = currentState;
                    from.OnExit(from, t.target);
                    t.OnTransition();
                    prevState = from;
                    currentState = t.target;
                    currentState.OnEnter(from, currentState);
                    break;
                }
            }
            if (running && currentState != null)
            {
                currentState.OnAction();
            }
        }
    }
}
