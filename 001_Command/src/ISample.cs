/*
 * Singleton<T> creates its T on the first read of Instance and returns that same object on every
 * later read.
 */
using UnityEngine;

public class ISingleton
{
    public ISingleton() { }
}
public class Singleton<T> : ISingleton where T : ISingleton, new()
{
    private static T _instance = default(T);

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }
}
