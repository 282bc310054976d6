// Stand-in for the Unity engine: the immediate-mode GUI (OnGUI is called once a frame; GUI.Label records the text it draws
// that frame, nothing else is drawn and no control is clicked).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public sealed class Event
    {
        static Event s_Current = new Event();

        public static Event current { get { return s_Current; } set { s_Current = value ?? new Event(); } }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int clickCount { get; set; }
        public bool shift { get; set; }
        public bool control { get; set; }
        public void Use() { type = EventType.Used; }
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        GUIStyleState m_Normal = new GUIStyleState();

        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }


        public GUIStyle() { name = ""; }

        /// <summary>
        /// Copies the name, font and text settings only. The normal state stays a fresh one with no
        /// colour or background, where Unity copies the states too.
        /// </summary>
        public GUIStyle(GUIStyle other) : this()
        {
            if (other == null) return;
            name = other.name;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            font = other.font;
        }

        public static GUIStyle none { get { return new GUIStyle(); } }

        public string name { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public Font font { get; set; }
    }

    public class GUIContent
    {
        public GUIContent() { text = ""; }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; text = ""; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

        public static GUIContent none { get { return new GUIContent(""); } }

        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        GUIStyle m_Label = new GUIStyle(), m_Button = new GUIStyle(), m_Box = new GUIStyle(), m_TextField = new GUIStyle(), m_TextArea = new GUIStyle(), m_Toggle = new GUIStyle();

        public Font font { get; set; }
        public GUIStyle label { get { return m_Label; } set { m_Label = value; } }
        public GUIStyle button { get { return m_Button; } set { m_Button = value; } }
        public GUIStyle box { get { return m_Box; } set { m_Box = value; } }
        public GUIStyle toggle { get { return m_Toggle; } set { m_Toggle = value; } }

        public GUIStyle GetStyle(string styleName)
        {
            switch (styleName.ToLowerInvariant())
            {
                case "label": return m_Label;
                case "button": return m_Button;
                case "box": return m_Box;
                case "textfield": return m_TextField;
                case "textarea": return m_TextArea;
                case "toggle": return m_Toggle;
                default: return new GUIStyle();
            }
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public class GUI
    {
        static GUISkin s_Skin;

        public static GUISkin skin
        {
            // A blank skin whose styles have no font, size or colours, unlike Unity's built-in
            // skin.
            get { if (s_Skin == null) s_Skin = ScriptableObject.CreateInstance<GUISkin>(); return s_Skin; }
            set { s_Skin = value; }
        }

        public static Color color { get; set; }
        public static Color backgroundColor { get; set; }
        public static Color contentColor { get; set; }
        /// <summary>
        /// Starts false, as any static bool does, where Unity's GUI.enabled starts true.
        /// </summary>
        public static bool enabled { get; set; }
        public static int depth { get; set; }

        internal static readonly List<string> s_Labels = new List<string>();

        internal static void BeginFrame() { s_Labels.Clear(); }

        /// <summary>
        /// Only the text is kept: position and style are ignored and nothing is drawn.
        /// </summary>
        public static void Label(Rect position, string text) { s_Labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { s_Labels.Add(text); }
        public static void Label(Rect position, GUIContent content) { s_Labels.Add(content.text); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { s_Labels.Add(content.text); }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, Texture image, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content) { }
        /// <summary>
        /// Never reports a click.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        public static bool Button(Rect position, GUIContent content) { return false; }
        public static bool Button(Rect position, Texture image) { return false; }
        /// <summary>
        /// Returns the text unchanged, so no typing reaches the caller, and maxLength is ignored.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string TextArea(Rect position, string text) { return text; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        /// <summary>
        /// Records nothing, unlike GUI.Label in this stub, so layout labels never appear in
        /// s_Labels.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
    }

    public sealed class Profiler
    {
        public static bool enabled { get; set; }
        /// <summary>
        /// Reports the managed GC heap, not Unity's native allocations, capped at uint.MaxValue:
        /// 5,000,000,000 bytes reads as 4294967295.
        /// </summary>
        public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); }
        public static uint GetTotalReservedMemory() { return (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes); }
        /// <summary>
        /// Reserved minus used, floored at 0 and capped at uint.MaxValue.
        /// </summary>
        public static uint GetTotalUnusedReservedMemory() { return (uint)Math.Max(0L, Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes - GC.GetTotalMemory(false))); }
        public static uint GetMonoHeapSize() { return GetTotalReservedMemory(); }
        public static uint GetMonoUsedSize() { return GetTotalAllocatedMemory(); }
    }
}
