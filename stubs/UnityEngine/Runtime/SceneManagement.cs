// Stand-in for the Unity engine: scene loading (scenes are not written: a load clears the old scene's objects and reports the new scene loaded).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneLoader
    {
        sealed class Request
        {
            public string Name;
            public bool Additive;
            public AsyncOperation Op;
        }

        static readonly List<Request> s_Queue = new List<Request>();

        internal static bool Pending { get { return s_Queue.Count > 0; } }

        // Like Unity, the load happens at the start of the next frame.
        internal static AsyncOperation Queue(string name, bool additive)
        {
            Request r = new Request();
            r.Name = name;
            r.Additive = additive;
            r.Op = new AsyncOperation();
            r.Op.m_IsDone = false;
            s_Queue.Add(r);
            return r.Op;
        }

        internal static void Run()
        {
            while (s_Queue.Count > 0)
            {
                Request r = s_Queue[0];
                s_Queue.RemoveAt(0);
                if (!r.Additive) Engine.UnloadScene();
                int index = Application.LevelIndex(r.Name);
                if (!r.Additive) Application.SetLoadedLevel(r.Name);
                Debug.Log("Scene loaded: " + r.Name);
                if (HostLoop.SceneLoaded != null) HostLoop.SceneLoaded(r.Name);
                r.Op.m_IsDone = true;
                Engine.Broadcast("OnLevelWasLoaded", index);
            }
        }
    }
}
