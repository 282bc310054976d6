// Stand-in for the game's servers: builds and reads the client's own message classes by name
// (c2a.R_Login, c2g.S_RoleList, ...). Some message classes are still being written, so a class or
// field that does not exist yet is reported on the console instead of breaking the build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CrystalNetClient;

namespace GameServer
{
    public static class Msg
    {
        private static readonly HashSet<string> reported = new HashSet<string>();

        /// <summary> The nested `data` class of a message, e.g. "c2g.S_RoleList"; null if not written yet. </summary>
        public static Type DataType(string message)
        {
            Type t = typeof(NetworkPacket).Assembly.GetType(message + "+data");
            if (t == null)
            {
                Report("message class " + message + " is not written yet");
            }
            return t;
        }

        /// <summary> A request body read as its C_ class (dynamic: fields by name); null if the class is missing. </summary>
        public static dynamic Read(NetworkPacket packet, string message)
        {
            Type t = DataType(message);
            if (t == null)
            {
                return null;
            }
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(packet.body))
            {
                return ProtoBuf.Serializer.NonGeneric.Deserialize(t, stream);
            }
        }

        /// <summary>
        /// A message object with the fields of `fields` (an anonymous object) copied in by name:
        /// enums from their name or number, lists item by item, records from nested anonymous objects.
        /// </summary>
        public static object Make(string message, object fields)
        {
            Type t = DataType(message);
            return t == null ? null : Build(t, fields);
        }

        public static NetworkPacket Packet(int main, int sub, string message, object fields)
        {
            object body = Make(message, fields);
            return body == null ? null : NetworkPacket.Create((ushort)main, (ushort)sub, body);
        }

        /// <summary> Reads a field of a message object by name; fallback when the field is missing. </summary>
        public static T Get<T>(object obj, string name, T fallback)
        {
            PropertyInfo p = obj == null ? null : obj.GetType().GetProperty(name);
            if (p == null)
            {
                Report((obj == null ? "null" : obj.GetType().FullName) + " has no field " + name);
                return fallback;
            }
            return (T)Convert(p.GetValue(obj), typeof(T));
        }

        private static object Build(Type t, object fields)
        {
            if (fields != null && t.IsInstanceOfType(fields))
            {
                return fields;
            }
            object obj = Activator.CreateInstance(t);
            if (fields == null)
            {
                return obj;
            }
            foreach (PropertyInfo src in fields.GetType().GetProperties())
            {
                PropertyInfo dst = t.GetProperty(src.Name);
                object value = src.GetValue(fields);
                if (dst == null)
                {
                    Report(t.DeclaringType.FullName + " has no field " + src.Name);
                    continue;
                }
                if (value == null)
                {
                    continue;
                }
                try
                {
                    if (!dst.CanWrite && dst.PropertyType.IsGenericType && typeof(IList).IsAssignableFrom(dst.PropertyType))
                    {
                        IList list = (IList)dst.GetValue(obj);
                        Type item = dst.PropertyType.GetGenericArguments()[0];
                        foreach (object v in (IEnumerable)value)
                        {
                            list.Add(Convert(v, item));
                        }
                    }
                    else
                    {
                        dst.SetValue(obj, Convert(value, dst.PropertyType));
                    }
                }
                catch (Exception ex)
                {
                    Report(t.DeclaringType.FullName + "." + src.Name + ": " + ex.Message);
                }
            }
            return obj;
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, System.Convert.ToInt64(value));
            }
            if (type == typeof(string))
            {
                return value.ToString();
            }
            if (value is Enum || type.IsPrimitive)
            {
                return System.Convert.ChangeType(value is Enum ? System.Convert.ToInt64(value) : value, type);
            }
            return Build(type, value);
        }

        private static void Report(string what)
        {
            lock (reported)
            {
                if (reported.Add(what))
                {
                    Console.WriteLine("  ! " + what);
                }
            }
        }
    }
}
