// Stand-in for the Unity engine: finding and calling script messages (Awake, Update, SendMessage ...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, MethodInfo> s_Cache = new Dictionary<string, MethodInfo>();

        // paramCount: 0 or 1 to ask for that many parameters, -1 for any of 0 or 1.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + paramCount;
            MethodInfo found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (paramCount == -1 ? n <= 1 : n == paramCount) { found = m; break; }
                }
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target as Object);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target as Object);
            }
            return null;
        }

        // Calls a parameterless message; a message that returns IEnumerator runs as a coroutine (like Start).
        internal static bool Call(MonoBehaviour target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            object r = Invoke(target, m, null);
            IEnumerator e = r as IEnumerator;
            if (e != null && !target.m_Destroyed && target.m_GameObject.activeInHierarchy) target.StartCoroutine(e);
            return true;
        }

        internal static bool Has(MonoBehaviour target, string name)
        {
            return FindMethod(target.GetType(), name, 0) != null;
        }

        internal static bool SendToObject(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = null;
                if (value != null)
                {
                    m = FindMethod(mb.GetType(), name, 1);
                    if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
                }
                if (m == null) m = FindMethod(mb.GetType(), name, 0);
                if (m == null && value == null)
                {
                    m = FindMethod(mb.GetType(), name, 1);
                    if (m != null && m.GetParameters()[0].ParameterType.IsValueType) m = null;
                }
                if (m == null) continue;
                any = true;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                object r = Invoke(mb, m, args);
                IEnumerator e = r as IEnumerator;
                if (e != null && !mb.m_Destroyed && go.activeInHierarchy) mb.StartCoroutine(e);
            }
            return any;
        }
    }
}
