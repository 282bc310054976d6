/*
 * Handles particle, effect, animation-event and audio setup requests that arrive through the Send
 * message system. Init registers one handler per SendType and Clear unregisters the same
 * delegates, so the two calls belong in pairs. Each handler reads its target from the object[]
 * payload, with the GameObject or AudioSource at index 0; OnParticleSystemListHandle also needs a
 * bool at index 1.
 */
using UnityEngine;

public class LocalAssetHandleMgr : Singleton<LocalAssetHandleMgr>
{
    #region update_asset_in_main_thread.
    public void Init()
    {
        Send.RegisterMsg(SendType.AddAnimEventRec, OnAddAnimEventRec);
        Send.RegisterMsg(SendType.EffectCtrlHandle, OnEffectCtrlHandle);
        Send.RegisterMsg(SendType.ParticleSystemListHandle, OnParticleSystemListHandle);
        Send.RegisterMsg(SendType.DelayParticleSystemHandle, OnDelayParticleSystemHandle);
        Send.RegisterMsg(SendType.ChangeAudioSource, OnChangeAudioSource);
    }

    public void Clear()
    {
        Send.UnregisterMsg(SendType.AddAnimEventRec, OnAddAnimEventRec);
        Send.UnregisterMsg(SendType.EffectCtrlHandle, OnEffectCtrlHandle);
        Send.UnregisterMsg(SendType.ParticleSystemListHandle, OnParticleSystemListHandle);
        Send.UnregisterMsg(SendType.DelayParticleSystemHandle, OnDelayParticleSystemHandle);
        Send.UnregisterMsg(SendType.ChangeAudioSource, OnChangeAudioSource);
    }

    void OnAddAnimEventRec(object[] _objs)
    {
        GameObject go = (GameObject)_objs[0];

        go.AddComponent<AnimEventRec>();
    }

    /// <summary>
    /// Starts each particle system with emission on. With a ParticleSystemList it uses only the
    /// listed systems; otherwise it uses all child systems, including inactive ones.
    /// </summary>
    void OnDelayParticleSystemHandle(object[] _objs)
    {
        GameObject go = (GameObject)_objs[0];

        ParticleSystemList partList = go.GetComponent<ParticleSystemList>();

        if (partList != null)
        {
            foreach (ParticleSystem p in partList.particleSystemList)
            {
                if (p != null)
                {
                    p.Play();
                    p.enableEmission = true;
                }
            }
        }
        else
        {
            ParticleSystem[] partModels = go.GetComponentsInChildren<ParticleSystem>(true);

            foreach (ParticleSystem p in partModels)
            {
                if (p != null)
                {
                    p.Play();
                    p.enableEmission = true;
                }
            }
        }
    }

    /// <summary>
    /// Activating each EffectCtrl object, inactive ones included, runs its OnEnable, which resets
    /// its timer so the effect lasts its full stopTime again.
    /// </summary>
    void OnEffectCtrlHandle(object[] _objs)
    {
        GameObject go = (GameObject)_objs[0];

        EffectCtrl[] effscripts = go.GetComponentsInChildren<EffectCtrl>(true);
        foreach (EffectCtrl e in effscripts)
        {
            if (e != null)
                e.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds or refreshes the object's ParticleSystemList and starts the particles when the bool
    /// is true. An existing list keeps its systems and only rebuilds the scale and speed lists. A
    /// missing list is added and filled from all child particle systems, Animation and Animator
    /// components, inactive ones included. In both cases the effect height is recorded last.
    /// </summary>
    void OnParticleSystemListHandle(object[] _objs)
    {
        GameObject go = (GameObject)_objs[0];
        bool flag = (bool)_objs[1];
        ParticleSystemList partList = go.GetComponent<ParticleSystemList>();

        if (partList != null)
        {
            partList.particleSystemScaleList.Clear();
            partList.particleSystemSpeedList.Clear();
            foreach (ParticleSystem p in partList.particleSystemList)
            {
                if (p != null)
                {
                    if (flag)
                    {
                        p.Play();
                        p.enableEmission = true;
                    }
                    // Scale and speed lists line up by index with particleSystemList. Values are
                    // rebuilt on every call.
                    partList.particleSystemScaleList.Add(p.startSize);
                    partList.particleSystemSpeedList.Add(p.startSpeed);
                }
                else         //for the destroyed particlesystem add 1
                {
                    partList.particleSystemScaleList.Add(1);
                    partList.particleSystemSpeedList.Add(1);
                }
            }
        }
        else
        {
            ParticleSystemList partlist = go.AddComponent<ParticleSystemList>();

            ParticleSystem[] partModels = go.GetComponentsInChildren<ParticleSystem>(true);

            foreach (ParticleSystem p in partModels)
            {
                if (p != null)
                {
                    partlist.particleSystemList.Add(p);
                    partlist.particleSystemScaleList.Add(p.startSize);
                    partlist.particleSystemSpeedList.Add(p.startSpeed);
                    if (flag)
                    {
                        p.Play();
                        p.enableEmission = true;
                    }
                }

            }

            Animation[] animations = go.GetComponentsInChildren<Animation>(true);
            foreach (Animation aniamtion in animations)
            {
                if (aniamtion != null)
                {
                    partlist.effectAnimation.Add(aniamtion);
                }
            }
            Animator[] animators = go.GetComponentsInChildren<Animator>(true);
            foreach (Animator aniamtor in animators)
            {
                if (aniamtor != null)
                {
                    partlist.effectAnimator.Add(aniamtor);
                }
            }
        }
        // Both branches leave a ParticleSystemList on the object, so this lookup finds either the
        // existing one or the one just added.
        ParticleSystemList partlist1 = go.GetComponent<ParticleSystemList>();
        partlist1.record = GetEffectHeight(go);

    }

    void OnChangeAudioSource(object[] _objs)
    {
        // Only the volume is set here; mute is left as it is, unlike in AudioCtrl.OnEnable.
        AudioSource audioSource = (AudioSource)_objs[0];
        audioSource.volume = SoundManager.instance.audioSound_Volumn;
    }
    
    /// <summary>
    /// Searches depth first for the first object in the hierarchy with a nonzero world y, starting
    /// with the object itself. For example, if a root and its first child sit at y 0 and the first
    /// child has a grandchild at 1.5, it returns 1.5 before any later child is checked. A hierarchy
    /// that is entirely at y 0 returns 0.
    /// </summary>
    float GetEffectHeight(GameObject _go)
    {
        if (_go.transform.position.y != 0)
        {
            return _go.transform.position.y;
        }

        Transform transform = _go.transform;
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            Transform child = transform.GetChild(i);
            float value = GetEffectHeight(child.gameObject);
            if (value != 0)
            {
                return value;
            }
        }
        return 0;
    }
   
    #endregion
}
