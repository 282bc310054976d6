// Stand-in for the Unity engine: namespaces declared so that the game's `using` lines bind.
namespace UnityEngine { }

namespace UnityEngine.UI { }

namespace UnityEngine.Assertions { }

namespace UnityEngine.Events { }

namespace UnityEngine.SceneManagement { }

namespace UnityEditor { }
