using UnityEngine;

namespace fsm
{
    /// <summary>
    /// A state that plays one animation clip of the actor while it is current; entering it
    /// cross-fades to the clip over the fade length of the transition that led here.
    /// </summary>
    public class AnimState : State
    {
        public Animation animation;
        public float fadeLength;
        float enterTime;

        public AnimState(string _name, Animation _animation, State _parent = null) : base(_name, _parent)
        {
            animation = _animation;
        }

        public string animName
        {
            get { return name; }
        }

        public override void OnEnter(State _from, State _to)
        {
            enterTime = Time.time;
            if (animation != null && animation[name] != null)
            {
                animation[name].time = 0f;
                if (fadeLength > 0f)
                {
                    animation.CrossFade(name, fadeLength);
                }
                else
                {
                    animation.Play(name);
                }
            }
            base.OnEnter(_from, _to);
        }

        /// <summary> How many times the clip has played through since the state was entered. </summary>
        public float PlayedTimes()
        {
            float length = (animation != null && animation[name] != null) ? animation[name].length : 0f;
            if (length <= 0f)
            {
                // No clip to wait for: count it as played once.
                return 1f;
            }
            float speed = animation[name].speed;
            if (speed <= 0f)
            {
                speed = 1f;
            }
            return (Time.time - enterTime) * speed / length;
        }

        /// <summary> Adds an edge to _target that cross-fades over _duration seconds. </summary>
        public AnimTransition to(AnimState _target, float _duration)
        {
            AnimTransition t = new AnimTransition(this, _target, _duration);
            transitionList.Add(t);
            return t;
        }
    }
}
