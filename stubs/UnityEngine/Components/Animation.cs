// Stand-in for the Unity engine: legacy Animation, AnimationState and AnimationClip, and Animator; a clip plays for its length.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

    public sealed class AnimationClip : Object
    {
        [SerializeField] internal float m_Length;
        [SerializeField] internal WrapMode m_WrapMode;
        [SerializeField] float m_FrameRate = 30f;

        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool legacy { get; set; }
    }

    // One clip's playback on an Animation; its time runs with the game clock while enabled.
    public sealed class AnimationState
    {
        internal Animation m_Owner;
        internal AnimationClip m_Clip;
        string m_Name;
        bool m_Enabled;
        float m_Speed = 1f;
        float m_Time;
        float m_LastSample;
        WrapMode m_WrapMode;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            m_Clip = clip;
            m_Name = name;
            m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        void Sync()
        {
            float now = Time.time;
            if (m_Enabled) m_Time += (now - m_LastSample) * m_Speed;
            m_LastSample = now;
        }

        WrapMode EffectiveWrap { get { return m_WrapMode == WrapMode.Default ? m_Owner.wrapMode : m_WrapMode; } }

        internal bool Running
        {
            get
            {
                Sync();
                if (!m_Enabled) return false;
                WrapMode w = EffectiveWrap;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                return m_Speed >= 0f ? m_Time < length : m_Time > 0f;
            }
        }

        public bool enabled
        {
            get { Sync(); return m_Enabled; }
            set { Sync(); m_Enabled = value; }
        }

        public float weight { get; set; }
        public string name { get { return m_Name; } set { m_Name = value; } }
        public AnimationClip clip { get { return m_Clip; } }
        public float length { get { return m_Clip == null ? 0f : m_Clip.length; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public int layer { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set { Sync(); m_Speed = value; }
        }

        public float time
        {
            get { Sync(); return m_Time; }
            set { Sync(); m_Time = value; }
        }

        public float normalizedTime
        {
            get { float l = length; return l > 0f ? time / l : 0f; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { float l = length; return l > 0f ? m_Speed / l : 0f; }
            set { speed = value * length; }
        }


        internal void Start()
        {
            Sync();
            m_Enabled = true;
            m_Time = m_Speed >= 0f ? 0f : length;
        }

        internal void Stop()
        {
            Sync();
            m_Enabled = false;
            m_Time = 0f;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] AnimationCullingType m_CullingType;
        List<AnimationState> m_States;

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public AnimationCullingType cullingType { get { return m_CullingType; } set { m_CullingType = value; } }

        List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    foreach (AnimationClip c in m_Animations)
                        if (c != null) m_States.Add(new AnimationState(this, c, c.name));
                    if (m_Animation != null && !m_States.Exists(s => s.name == m_Animation.name)) m_States.Add(new AnimationState(this, m_Animation, m_Animation.name));
                }
                return m_States;
            }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in States) if (s.name == name) return s;
            if (m_GameObject == null || !m_GameObject.m_IsPlaceholder) return null;
            // Missing art: a blank placeholder model holds a blank clip of every name asked for.
            AnimationState blank = new AnimationState(this, new AnimationClip { name = name }, name);
            States.Add(blank);
            return blank;
        }

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }


        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States) if (s.Running) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.Running;
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (m_Animation == null) return false;
            return Play(m_Animation.name, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in States) if (o != s) o.Stop();
            s.Start();
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }


        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = this[animation];
            if (s != null && !s.enabled) s.Start();
        }


        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            Play(animation, mode);
            return this[animation];
        }


        public void Stop() { foreach (AnimationState s in States) s.Stop(); }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.Stop();
        }

        public void Rewind()
        {
            foreach (AnimationState s in States) s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.time = 0f;
        }

        public void Sample() { }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            States.Add(new AnimationState(this, clip, newName));
        }


        public void RemoveClip(AnimationClip clip)
        {
            States.RemoveAll(s => s.clip == clip);
            if (m_Animation == clip) m_Animation = null;
        }

        public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States).GetEnumerator(); }

        internal override void EngineEnable()
        {
            if (m_PlayAutomatically && m_Animation != null) Play();
        }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] float m_Speed = 1f;
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        int m_State;
        float m_StateStart;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Bools[id] = true; }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_State = stateNameHash;
            m_StateStart = Time.time;
        }

        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }

        public void Update(float deltaTime) { }
    }
}
