// Stand-in for the Unity engine: legacy Animation, AnimationState and AnimationClip, and Animator; a clip plays for its length and
// sends its events, by name, to the scripts on the animated object as its time passes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

    // A call a clip makes at a time of its playback: the function of that name on the animated object's scripts, given the
    // parameter its one argument's type asks for (float, int, string, object, or the event itself).
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions;

        internal object Argument(Type type)
        {
            if (type == typeof(float)) return floatParameter;
            if (type == typeof(int)) return intParameter;
            if (type == typeof(string)) return stringParameter;
            if (type == typeof(AnimationEvent)) return this;
            return objectReferenceParameter;
        }
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] internal float m_Length;
        [SerializeField] internal WrapMode m_WrapMode;
        [SerializeField] float m_FrameRate = 30f;
        internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool legacy { get; set; }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
            m_Events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        // Missing art: the clips of the placeholder model (Resources/PlaceholderModel.txt, one a line: name, length in seconds,
        // wrap mode, then its events as function@time or function@time=int parameter); any other name is a blank clip.
        static Dictionary<string, string[]> s_Placeholder;

        internal static AnimationClip Placeholder(string name)
        {
            if (s_Placeholder == null)
            {
                s_Placeholder = new Dictionary<string, string[]>();
                TextAsset text = Resources.Load("PlaceholderModel", typeof(TextAsset)) as TextAsset;
                if (text != null)
                    foreach (string line in text.text.Split('\n'))
                    {
                        string[] cells = line.Trim().Split('\t');
                        if (cells.Length >= 3 && !line.StartsWith("#")) s_Placeholder[cells[0]] = cells;
                    }
            }
            AnimationClip clip = new AnimationClip { name = name };
            string[] spec;
            if (!s_Placeholder.TryGetValue(name, out spec)) return clip;
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
            clip.m_Length = float.Parse(spec[1], inv);
            clip.m_WrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), spec[2]);
            for (int i = 3; i < spec.Length; i++)
            {
                string[] at = spec[i].Split('@', '=');
                AnimationEvent evt = new AnimationEvent { functionName = at[0], time = float.Parse(at[1], inv) };
                if (at.Length > 2) evt.intParameter = int.Parse(at[2], inv);
                clip.AddEvent(evt);
            }
            return clip;
        }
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
        float m_Weight;
        // Playback time up to which the clip's events were sent; each Start or Stop begins a new play.
        float m_EventTime;
        int m_Play;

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

        // A played clip owns the pose (1), a stopped one none (0).
        public float weight { get { return m_Weight; } set { m_Weight = value; } }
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
            set { Sync(); m_Time = value; m_EventTime = value - 1e-4f; }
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
            m_Weight = 1f;
            m_Time = m_Speed >= 0f ? 0f : length;
            m_EventTime = -1f;
            m_Play++;
        }

        internal void Stop()
        {
            Sync();
            m_Enabled = false;
            m_Weight = 0f;
            m_Time = 0f;
            m_Play++;
        }

        // Sends the events whose time the playback passed since the last call (each loop of a looping clip again), until
        // one of them plays or stops this state.
        internal void SendEvents(GameObject target)
        {
            if (m_Clip == null || m_Clip.m_Events.Count == 0 || !enabled || m_Speed < 0f) return;
            float from = m_EventTime, to = time, len = length;
            WrapMode w = EffectiveWrap;
            bool loop = (w == WrapMode.Loop || w == WrapMode.PingPong) && len > 0f;
            if (!loop) to = Mathf.Min(to, len);
            if (to <= from) return;
            m_EventTime = to;
            int play = m_Play;
            int firstLoop = loop ? Mathf.Max(0, Mathf.FloorToInt(from / len)) : 0;
            int lastLoop = loop ? Mathf.FloorToInt(to / len) : 0;
            for (int k = firstLoop; k <= lastLoop; k++)
            {
                foreach (AnimationEvent evt in m_Clip.m_Events.ToArray())
                {
                    float at = k * len + evt.time;
                    if (at <= from || at > to) continue;
                    Send(target, evt);
                    if (play != m_Play) return;
                }
            }
        }

        static void Send(GameObject target, AnimationEvent evt)
        {
            bool any = false;
            foreach (Component c in target.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || !mb.enabled) continue;
                System.Reflection.MethodInfo m = Messages.FindMethod(mb.GetType(), evt.functionName, -1);
                if (m == null) continue;
                any = true;
                System.Reflection.ParameterInfo[] ps = m.GetParameters();
                Messages.Invoke(mb, m, ps.Length == 0 ? null : new object[] { evt.Argument(ps[0].ParameterType) });
            }
            if (!any && evt.messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + evt.functionName + "' has no receiver on " + target.name + "!");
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
            // Missing art: a blank placeholder model holds a clip of every name asked for (the placeholder model's, or blank).
            AnimationState blank = new AnimationState(this, AnimationClip.Placeholder(name), name);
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
            // Every other state stops whatever the mode and whatever layer the states are on; in
            // Unity, StopSameLayer stops only the states on the clip's layer, and StopAll stops
            // them all.
            foreach (AnimationState o in States) if (o != s) o.Stop();
            s.Start();
            return true;
        }

        /// <summary>
        /// There is no fade: the clip starts at once at full weight and the others stop, whereas
        /// Unity fades it in over fadeLength (0.3 seconds by default) while the others fade out.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }


        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState s = this[animation];
            // Starts the clip at full weight if it is not running and leaves the others playing;
            // targetWeight and fadeLength are ignored, whereas Unity moves the state's weight
            // toward targetWeight over fadeLength.
            if (s != null && !s.enabled) s.Start();
        }


        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            // Plays the clip now and returns its own state; Unity with CompleteOthers starts it
            // only once the other animations have ended, and with PlayNow plays it at once.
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

        /// <summary>
        /// Does nothing here; Unity samples the animations' current state at once and applies that
        /// pose.
        /// </summary>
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

        public Animation() { Engine.AddTicker(this); }

        internal override void EngineEnable()
        {
            if (m_PlayAutomatically && m_Animation != null) Play();
        }

        // After the scripts' Update, as Unity samples legacy animation: the playing clips send the events they passed.
        internal override void EngineTick(float deltaTime)
        {
            if (m_States == null) return;
            foreach (AnimationState s in m_States.ToArray()) s.SendEvents(m_GameObject);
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

        /// <summary>
        /// Uses the .NET string hash, which need not give the ids that Unity's StringToHash gives
        /// for the same name.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        /// <summary>
        /// A trigger is stored as a true bool and stays set; in Unity, a transition that uses a
        /// trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Bools[id] = true; }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Only records the state's hash and the time it was asked for; layer and
            // normalizedTime are ignored and nothing plays, whereas Unity starts the state at
            // normalizedTime on that layer.
            m_State = stateNameHash;
            m_StateStart = Time.time;
        }

        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }

        /// <summary>
        /// Empty here; Unity's Animator.Update evaluates the animator forward by deltaTime seconds.
        /// </summary>
        public void Update(float deltaTime) { }
    }
}
