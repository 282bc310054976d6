using UnityEngine;

/// <summary>
/// Debug checks and switches of the network trace: Print_Rev and Print_Send log each received or
/// sent packet.
/// </summary>
public class mgDebug
{
    public static bool Print_Rev = false;
    public static bool Print_Send = false;

    /// <summary>
    /// Logs an error (with the message, if any) when the condition is false; the game goes on.
    /// </summary>
    public static void Assert(bool _condition, string _message = "")
    {
        if (!_condition)
        {
            Debug.LogError("Assert failed " + _message + "\n" + System.Environment.StackTrace);
        }
    }
}
