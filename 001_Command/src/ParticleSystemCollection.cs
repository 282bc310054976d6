/*
 * Holds an inspector-assigned list of particle systems that AnimationEventTrigger plays together
 * as one group.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemCollection : MonoBehaviour
{
    public List<ParticleSystem> particleLists = new List<ParticleSystem>();
}
