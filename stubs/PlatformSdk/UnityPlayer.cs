// Stand-in for the Java class com.unity3d.player.UnityPlayer on the Android side: the current
// activity (the platform SDK's) and UnitySendMessage, by which the SDK answers the game.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly SdkActivity currentActivity = new SdkActivity();

        /// <summary>
        /// Delivers a message from the Java side to the game: calls methodName with the string on
        /// the game object of that name. An object that is not there drops the message.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(gameObjectName);
            if (go == null)
            {
                Debug.LogWarning("UnitySendMessage: no object " + gameObjectName + " for " + methodName);
                return;
            }
            go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
