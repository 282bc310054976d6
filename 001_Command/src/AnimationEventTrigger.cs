/*
 * Plays a chosen group of particle systems, or the assigned audio source, when one of its methods
 * is called. It keeps no state of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationEventTrigger : MonoBehaviour
{

    public AudioSource aduio;
    public List<ParticleSystemCollection> groups = new List<ParticleSystemCollection>();

    /// <summary>
    /// 开始播放对应播的特效(粒子）
    /// </summary>
    /// <param name="_index"></param>
    public void TriggerParticle(int _index)
    {
        // An index equal to or above the group count does nothing instead of throwing.
        if (groups.Count > _index)
        {
            foreach (ParticleSystem particlesystem in groups[_index].particleLists)
            {
                particlesystem.Play();
            }
        }
    }

    /// <summary>
    /// 开始播放音效
    /// </summary>
    /// <param name="_index"></param>
    public void TriggerAudio(int _index)
    {
        if (aduio != null)
        {
            aduio.Play();
        }
    }
}
