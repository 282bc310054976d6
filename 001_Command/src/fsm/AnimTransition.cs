using System;

namespace fsm
{
    /// <summary>
    /// An edge between two animation states. It is taken when its trigger is set (the trigger is
    /// cleared as it is taken), when the condition given to when() holds, or when the source clip
    /// has played the number of times given to after().
    /// </summary>
    public class AnimTransition : Transition
    {
        public bool trigger;
        public float duration;
        Func<bool> condition;
        int afterTimes;

        public AnimTransition(AnimState _source, AnimState _target, float _duration)
        {
            source = _source;
            target = _target;
            duration = _duration;
        }

        public AnimTransition when(Func<bool> _condition)
        {
            condition = _condition;
            return this;
        }

        public AnimTransition after(int _times)
        {
            afterTimes = _times;
            return this;
        }

        public override bool Check()
        {
            if (trigger)
            {
                return true;
            }
            if (condition != null && condition())
            {
                return true;
            }
            if (afterTimes > 0)
            {
                AnimState state = source as AnimState;
                if (state != null && state.PlayedTimes() >= afterTimes)
                {
                    return true;
                }
            }
            return base.Check();
        }

        public override void OnTransition()
        {
            trigger = false;
            AnimState state = target as AnimState;
            if (state != null)
            {
                state.fadeLength = duration;
            }
        }
    }
}
