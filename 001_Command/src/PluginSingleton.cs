using UnityEngine;

/// <summary>
/// Singleton base for the managers (plugins) of the game. Like Singleton&lt;T&gt;, Instance is
/// created with new T() on first access and then reused; unlike it, T need not derive from
/// ISingleton, and Instance is reachable through the derived class too (e.g. VersionMgr.Instance).
/// </summary>
public class PluginSingleton<T> where T : class, new()
{
    private static T _instance = null;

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
