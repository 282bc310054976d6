/*
 * Controls the playback speed of one actor's animations and attached effects. Init stores the
 * animation and owner and subscribes to bullet-time messages, and OnDestroy unsubscribes. When
 * bullet time starts, the caster runs at the given scale and everyone else freezes. When it ends,
 * animations return to attack speed and the saved move speed is restored. Effects added through
 * AddEffect pick up the speed in force.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeScaleBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set once a start message is handled, and cleared by BulletTimeEndHandle.
    /// </summary>
    [System.NonSerialized]
    public bool inBulletTime = false;
    [System.NonSerialized]
    public int castSid = 0;

    private BaseObject baseObj = null;
    private Animation anim = null;
    private List<GameObject> effectList = new List<GameObject>();
    /// <summary>
    /// Holds the last speed passed to ChangeSpeed. GetTimeSpeed returns it.
    /// </summary>
    private float bulletTimeSpeed = 1.0f;
    /// <summary>
    /// Holds the move speed saved at bullet-time start. Zero means there is nothing to restore.
    /// </summary>
    private float moveSpeed = 0;

    public void Init(Animation _animation, BaseObject _baseObj)
    {
        anim = _animation;
        baseObj = _baseObj;
        // Clears effects from any earlier use, so Init can be called again.
        effectList.Clear();
        InitMsg();
    }

    public void OnDestroy()
    {
        ReleaseMsg();
    }

    public void AddEffect(GameObject _effect)
    {
        effectList.Add(_effect);
        // During bullet time, a new effect joins the camera-effect layer at the current speed.
        if (inBulletTime)
        {
            NGUITools.SetLayer(_effect, LayerMask.NameToLayer("CameraEffect"));
            ChangeOneEffectSpeed(_effect, bulletTimeSpeed);
        }
        else if (_effect.name.Contains("E_Attack_1") || _effect.name.Contains("E_Critical_1")
            || _effect.name.Contains("E_Attack_2"))
        {
            // Outside bullet time, only these attack and critical effects follow the attack speed
            // rate. This cast requires the owner to be an Actor.
            ChangeOneEffectSpeed(_effect, ((Actor)baseObj).atkSpeedRate);
        }
    }

    private void InitMsg()
    {
        Send.RegisterMsg(SendType.BulletTimeStart, OnBulletTimeStart);
        Send.RegisterMsg(SendType.BulletTimeEnd, OnBulletTimeEnd);
    }

    private void ReleaseMsg()
    {
        Send.UnregisterMsg(SendType.BulletTimeStart, OnBulletTimeStart);
        Send.UnregisterMsg(SendType.BulletTimeEnd, OnBulletTimeEnd);
    }

    private void OnBulletTimeStart(object[] _objs)
    {
        // The message carries the caster's sid, then the scale as a float.
        int castSid = (int)_objs[0];
        float timeScale = (float)_objs[1];

        this.castSid = castSid;
        moveSpeed = baseObj.actorView.GetNavMeshAgent().speed;
        // Below 1, the agent speed is replaced. For example, a CurSpeed of 350 gives 3.5, and with
        // no fight object the fallback is 7.
        if (moveSpeed < 1.0f)
        {
            BaseFightObj bomb = Singleton<ObjectControlMgr>.Instance.GetObject(baseObj.sid);
            if (bomb != null)
            {
                moveSpeed = bomb.CurSpeed / 100f;
            }
            else
            {
                moveSpeed = 7;
            }
        }

        if (baseObj.sid == castSid)
        {
            ChangeSpeed(timeScale, true);
            baseObj.actorView.GetNavMeshAgent().speed = timeScale * moveSpeed;
        }
        else
        {
            // Non-casters freeze, and their effects return to the team-member layer.
            ChangeSpeed(0, false);
            baseObj.actorView.GetNavMeshAgent().speed = 0f;
        }
        inBulletTime = true;
    }

    private void OnBulletTimeEnd(object[] _objs)
    {
        BulletTimeEndHandle();
    }

    public float GetTimeSpeed()
    {
        return bulletTimeSpeed;
    }

    public void BulletTimeEndHandle()
    {
        // Ending is ignored unless a start was handled, so repeated end messages are harmless.
        if (!inBulletTime)
        {
            return;
        }

        // Animations resume at the attack speed rate, not at 1.
        ChangeSpeed(baseObj.atkSpeedRate, false);
        inBulletTime = false;
        if (moveSpeed == 0)
        {
            return;
        }
        baseObj.actorView.GetNavMeshAgent().speed = moveSpeed;
        moveSpeed = 0;
    }

    /// <summary>
    /// Animation states are left unchanged while the owner is in replace-material mode. Effects and
    /// bulletTimeSpeed still change.
    /// </summary>
    public void ChangeSpeed(float _speed, bool _changeLayer)
    {
        if (!baseObj.InReplaceMaterial())
        {
            foreach (AnimationState state in anim)
            {
                state.speed = _speed;
            }
        }
        bulletTimeSpeed = _speed;

        // The loop runs over a copy so that destroyed effects can be removed from effectList
        // during iteration.
        List<GameObject> effList = new List<GameObject>(effectList);
        int count = effList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject effect = effList[i];
            if (effect == null)
            {
                effectList.Remove(effect);
            }
            else
            {
                if (_changeLayer)
                {
                    NGUITools.SetLayer(effect, LayerMask.NameToLayer("CameraEffect"));
                }
                else
                {
                    NGUITools.SetLayer(effect, Layer.TeamMember);
                }
                ChangeOneEffectSpeed(effect, _speed);
            }
        }
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect later speed changes.
    /// </summary>
    public List<GameObject> GetEffectList()
    {
        return effectList;
    }

    private void ChangeOneEffectSpeed(GameObject effect, float _speed)
    {
        AudioCtrl audioCtrl = effect.GetComponent<AudioCtrl>();
        if (audioCtrl != null)
        {
            audioCtrl.Speed = _speed;
        }

        // A ParticleSystemList's prepared lists are used when present. Otherwise, all children,
        // including inactive ones, are searched.
        ParticleSystemList particleSystemList = effect.GetComponent<ParticleSystemList>();
        if (particleSystemList != null)
        {
            foreach (ParticleSystem particleSystem in particleSystemList.particleSystemList)
            {
                if (particleSystem != null)
                {
                    particleSystem.playbackSpeed = _speed;
                }
            }

            foreach (Animation anim in particleSystemList.effectAnimation)
            {
                if (anim != null)
                {
                    Unity.ChangeAnimationSpeed(anim, _speed);
                }
            }

            foreach (Animator anim in particleSystemList.effectAnimator)
            {
                if (anim != null)
                {
                    anim.speed = _speed;
                }
            }
        }
        else
        {
            ParticleSystem[] particleSystemArray = effect.GetComponentsInChildren<ParticleSystem>(true);

            foreach (ParticleSystem particleSystem in particleSystemArray)
            {
                if (particleSystem != null)
                {
                    particleSystem.playbackSpeed = _speed;
                }
            }

            Animation[] animationArray = effect.GetComponentsInChildren<Animation>(true);
            foreach (Animation anim in animationArray)
            {
                if (anim != null)
                {
                    Unity.ChangeAnimationSpeed(anim, _speed);
                }
            }

            Animator[] animatorArray = effect.GetComponentsInChildren<Animator>(true);
            foreach (Animator anim in animatorArray)
            {
                if (anim != null)
                {
                    anim.speed = _speed;
                }
            }
        }
    }
}
