// Stand-in for the Unity engine: audio (clips, sources, the listener); nothing is heard, a source plays for its clip's length.
using System;

namespace UnityEngine
{

    /// <summary>
    /// Tracks playback by time alone: a source keeps when it started and paused, and reports
    /// playing and position from Time.time against the clip length scaled by pitch, while nothing
    /// is heard.
    /// </summary>
    public sealed class AudioClip : Object
    {
        [SerializeField] internal float m_Length;

        public float length { get { return m_Length; } }
        /// <summary>
        /// Always 2 here, whatever the clip, where Unity reports the clip's real channel count.
        /// </summary>
        public int channels { get { return 2; } }
    }

    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;
        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_MinDistance = 1f;
        [SerializeField] float m_MaxDistance = 500f;
        [SerializeField] int m_Priority = 128;
        [SerializeField] float m_SpatialBlend;
        float m_StartTime = -1f;
        float m_PausedAt = -1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public int priority { get { return m_Priority; } set { m_Priority = value; } }

        float Length { get { return m_Clip == null ? 0f : m_Clip.length / Mathf.Max(0.01f, Mathf.Abs(m_Pitch)); } }

        // Plays while the clip's length runs (forever when looping).
        public bool isPlaying
        {
            get
            {
                if (m_StartTime < 0f || m_PausedAt >= 0f || m_Clip == null) return false;
                return m_Loop || Time.time - m_StartTime < Length;
            }
        }

        public float time
        {
            get
            {
                if (m_StartTime < 0f || m_Clip == null) return 0f;
                float t = ((m_PausedAt >= 0f ? m_PausedAt : Time.time) - m_StartTime) * Mathf.Abs(m_Pitch);
                return m_Loop && m_Clip.length > 0f ? t % m_Clip.length : Mathf.Min(t, m_Clip.length);
            }
            set { m_StartTime = Time.time - value / Mathf.Max(0.01f, Mathf.Abs(m_Pitch)); }
        }

        public void Play() { m_StartTime = Time.time; m_PausedAt = -1f; }
        /// <summary>
        /// The delay is ignored and play starts at once, where Unity waits that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_StartTime = -1f; m_PausedAt = -1f; }

        public void Pause()
        {
            if (isPlaying) m_PausedAt = Time.time;
        }

        public void UnPause()
        {
            if (m_PausedAt < 0f) return;
            m_StartTime += Time.time - m_PausedAt;
            m_PausedAt = -1f;
        }

        /// <summary>
        /// Does nothing here and leaves isPlaying alone, where Unity plays the clip over the
        /// source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

    }
}
