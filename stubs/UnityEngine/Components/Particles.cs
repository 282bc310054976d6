// Stand-in for the Unity engine: ParticleSystem (and the legacy ParticleEmitter) holding its play state; nothing is drawn.
using System;

namespace UnityEngine
{

    /// <summary>
    /// Derives play state from stored start and pause times against Time.time scaled by playback
    /// speed; the withChildren forms reach this system and every one below it, inactive ones
    /// included, and no particles ever exist.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_PlaybackSpeed = 1f;
        [SerializeField] float m_StartSpeed = 5f;
        [SerializeField] float m_StartSize = 1f;
        [SerializeField] float m_StartLifetime = 5f;
        [SerializeField] float m_StartDelay;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] bool m_EnableEmission = true;
        [SerializeField] float m_EmissionRate = 10f;
        [SerializeField] int m_MaxParticles = 1000;
        float m_StartTime = -1f;
        float m_PausedAt = -1f;

        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public float time { get { return m_StartTime < 0f ? 0f : (Time.time - m_StartTime) * m_PlaybackSpeed; } set { m_StartTime = Time.time - value; } }

        float Elapsed { get { return m_StartTime < 0f ? -1f : ((m_PausedAt >= 0f ? m_PausedAt : Time.time) - m_StartTime) * m_PlaybackSpeed; } }

        public bool isPlaying { get { return m_PausedAt < 0f && m_StartTime >= 0f && (m_Loop || Elapsed < m_StartDelay + m_Duration); } }

        ParticleSystem[] Children()
        {
            return gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (withChildren) { foreach (ParticleSystem p in Children()) p.PlaySelf(); }
            else PlaySelf();
        }

        void PlaySelf()
        {
            if (m_PausedAt >= 0f) { m_StartTime += Time.time - m_PausedAt; m_PausedAt = -1f; return; }
            if (!isPlaying) m_StartTime = Time.time;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            if (withChildren) { foreach (ParticleSystem p in Children()) { p.m_StartTime = -1f; p.m_PausedAt = -1f; } }
            else { m_StartTime = -1f; m_PausedAt = -1f; }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            if (withChildren) { foreach (ParticleSystem p in Children()) if (p.isPlaying) p.m_PausedAt = Time.time; }
            else if (isPlaying) m_PausedAt = Time.time;
        }

        /// <summary>
        /// Both Clear forms do nothing here, where Unity removes the live particles.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }

        public bool IsAlive() { return IsAlive(true); }

        // Alive while playing, or while the last particles' lifetime runs after the end.
        public bool IsAlive(bool withChildren)
        {
            if (withChildren)
            {
                foreach (ParticleSystem p in Children()) if (p.IsAlive(false)) return true;
                return false;
            }
            if (isPlaying) return true;
            float e = Elapsed;
            return e >= 0f && e < m_StartDelay + m_Duration + m_StartLifetime;
        }

        internal override void EngineEnable()
        {
            if (m_PlayOnAwake) PlaySelf();
        }
    }

    public class ParticleEmitter : Component
    {
        [SerializeField] bool m_Emit = true;
        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
        public bool enabled { get; set; }
        public float maxEnergy { get; set; }
    }
}
