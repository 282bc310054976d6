using System;
using UnityEngine;
using Command.Detail;

namespace Command
{
    /// <summary>
    /// Base of the moves a fighter suffers (knock back, pull, knock fly): the view is carried
    /// from where it stands to a destination over a fixed time, with no path-finding, while the
    /// fighter's control flag is held.
    /// </summary>
    public abstract class ForcedMove : CommandBase
    {
        protected Vector3 from;
        protected Vector3 to;
        protected float duration;
        protected float elapsed;
        protected BaseObject view;

        protected abstract void SetControlled(bool _value);

        /// <summary> Height above the straight line at fraction t of the move. </summary>
        protected virtual float Height(float _t)
        {
            return 0f;
        }

        protected void Begin(Vector3 _to, float _duration)
        {
            view = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(actor.sid);
            from = actor.position;
            to = SkillUtility.GetNavMeshNearestPos(from, _to);
            duration = _duration;
            elapsed = 0f;
            Send.SendMsg(SendType.CmdStopMove, actor.sid);
            SetControlled(true);
        }

        public override bool Tick()
        {
            elapsed += Time.deltaTime;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            if (view != null)
            {
                view.transform.position = Vector3.Lerp(from, to, t) + Vector3.up * Height(t);
            }
            return t >= 1f;
        }

        public override void End()
        {
            if (view != null)
            {
                view.transform.position = to;
            }
            SetControlled(false);
        }

        public override void Cancel()
        {
            if (actor != null && started)
            {
                SetControlled(false);
            }
        }
    }

    /// <summary> Pushed _distance away from _sourcePos over _time seconds. </summary>
    public class KnockBack : ForcedMove
    {
        float distance;
        float time;
        Vector3 sourcePos;

        public KnockBack(float _distance, float _time, Vector3 _sourcePos)
        {
            distance = _distance;
            time = _time;
            sourcePos = _sourcePos;
        }

        protected override void SetControlled(bool _value)
        {
            actor.InKnockBack = _value;
        }

        public override void Start()
        {
            Vector3 dir = actor.position - sourcePos;
            dir.y = 0f;
            if (dir == Vector3.zero)
            {
                dir = -Vector3.forward;
            }
            Begin(actor.position + dir.normalized * distance, time);
        }

        public override string GetDebugInfo()
        {
            return "cmd-knockback";
        }
    }

    /// <summary> Drawn toward _destPos at _speed units a second, for at most _duration seconds. </summary>
    public class Pull : ForcedMove
    {
        Vector3 destPos;
        float speed;
        float maxTime;

        public Pull(Vector3 _destPos, float _speed, float _duration)
        {
            destPos = _destPos;
            speed = _speed;
            maxTime = _duration;
        }

        protected override void SetControlled(bool _value)
        {
            actor.InPull = _value;
        }

        public override void Start()
        {
            float dist = Vector3.Distance(actor.position, destPos);
            float time = speed > 0f ? dist / speed : 0f;
            Vector3 dest = destPos;
            if (maxTime > 0f && time > maxTime)
            {
                // Not reached in time: the fighter stops where the pull ends.
                dest = Vector3.Lerp(actor.position, destPos, maxTime / time);
                time = maxTime;
            }
            Begin(dest, time);
        }

        public override string GetDebugInfo()
        {
            return "cmd-pull";
        }
    }

    /// <summary> Thrown _height up and _distance back over _time seconds, landing where it fell. </summary>
    public class KnockFly : ForcedMove
    {
        float height;
        float time;
        float distance;

        public KnockFly(float _height, float _time, float _distance)
        {
            height = _height;
            time = _time;
            distance = _distance;
        }

        protected override void SetControlled(bool _value)
        {
            actor.InKnockFly = _value;
        }

        protected override float Height(float _t)
        {
            return height * 4f * _t * (1f - _t);
        }

        public override void Start()
        {
            Vector3 back = -Vector3.forward;
            BaseObject v = Singleton<ObjectViewMgr>.Instance.GetObject<BaseObject>(actor.sid);
            if (v != null)
            {
                back = -v.transform.forward;
            }
            back.y = 0f;
            Begin(actor.position + back.normalized * distance, time);
        }

        public override string GetDebugInfo()
        {
            return "cmd-knockfly";
        }
    }

    /// <summary> Runs an action in the fighter's queue, after what was pushed before it. </summary>
    public class CallBack : CommandBase
    {
        Action callBack;

        public CallBack(Action _callBack)
        {
            callBack = _callBack;
        }

        public override void Start()
        {
            if (callBack != null)
            {
                callBack();
            }
        }

        public override string GetDebugInfo()
        {
            return "cmd-callback";
        }
    }
}
