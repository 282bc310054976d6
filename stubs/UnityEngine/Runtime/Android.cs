// Stand-in for the Unity engine: the Android Java bridge. A Java class name "a.b.C" binds to the
// C# type "a.b.C" in the assembly "a.b" when a stand-in ships one (stubs/PlatformSdk); otherwise
// calls do nothing and results are default, as on a machine with no Android runtime.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Methods are matched by name and argument count only, and the first match wins. Unity instead
    /// picks the Java method whose signature fits the argument types, and a missing method gives
    /// null here rather than an exception.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly Type m_Type;
        readonly object m_Object;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Type = Resolve(className);
            if (m_Type != null && !m_Type.IsAbstract)
            {
                m_Object = Activator.CreateInstance(m_Type, args);
            }
        }

        internal AndroidJavaObject(Type type, object obj)
        {
            m_Type = type;
            m_Object = obj;
        }

        static Type Resolve(string className)
        {
            int dot = className.LastIndexOf('.');
            if (dot < 0)
            {
                return null;
            }
            try
            {
                return Type.GetType(className + ", " + className.Substring(0, dot));
            }
            catch (Exception)
            {
                return null;
            }
        }

        object Invoke(string methodName, object[] args)
        {
            if (m_Type == null)
            {
                return null;
            }
            foreach (MethodInfo method in m_Type.GetMethods())
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    return method.Invoke(method.IsStatic ? null : m_Object, args);
                }
            }
            return null;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = Invoke(methodName, args);
            return result == null ? default(ReturnType) : (ReturnType)result;
        }


        public FieldType GetStatic<FieldType>(string fieldName)
        {
            FieldInfo field = m_Type == null ? null : m_Type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            object value = field == null ? null : field.GetValue(null);
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(value == null ? null : value.GetType(), value);
            }
            return value == null ? default(FieldType) : (FieldType)value;
        }

        /// <summary>
        /// Releases nothing, unlike Unity, which frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
