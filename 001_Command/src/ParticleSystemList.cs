/*
 * Collects the particle systems, Animation components and Animator components found under this
 * object into lists. Each loader replaces its list with a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemList : MonoBehaviour {
    /// <summary>
    /// record and the scale and speed lists are not serialized, so at runtime they start at zero or
    /// empty.
    /// </summary>
    [System.NonSerialized]
    public float record = 0.0f;

    public List<ParticleSystem> particleSystemList = new List<ParticleSystem>();

    [System.NonSerialized]
    public List<float> particleSystemScaleList = new List<float>();
    [System.NonSerialized]
    public List<float> particleSystemSpeedList = new List<float>();

    public List<Animation> effectAnimation = new List<Animation>();

    public List<Animator> effectAnimator = new List<Animator>();

    public void LoadParticleSystem()
    {
        this.particleSystemList = new List<ParticleSystem>();
        // GetComponentsInChildren includes this object itself and, by default, skips inactive
        // children.
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var item in systems)
        {
            this.particleSystemList.Add(item);
        }
    }

    public void LoadEffectAnimation()
    {
        this.effectAnimation = new List<Animation>();
        Animation[] animations = GetComponentsInChildren<Animation>();
        foreach (var item in animations)
        {
            this.effectAnimation.Add(item);
        }
    }

    public void LoadEffectAnimator()
    {
        this.effectAnimator = new List<Animator>();
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (var item in animators)
        {
            this.effectAnimator.Add(item);
        }
    }
}
