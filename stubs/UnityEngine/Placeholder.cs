// Stand-in for the Unity engine: namespaces declared so that the game's `using` lines bind.
namespace UnityEngine { }
