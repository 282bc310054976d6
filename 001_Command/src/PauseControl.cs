/*
 * Pausing only opens PauseWindow and resuming only closes it; game speed changes only through
 * ChangeGameSpeed, which sets Unity's global Time.timeScale.
 */
using UnityEngine;

public class PauseControl : Singleton<PauseControl>
{
    public static void PauseGame()
    {
        BaseWindowWrapper<PauseWindow>.Open();
    }

    public static void ResumeGame()
    {
        BaseWindowWrapper<PauseWindow>.Close();
    }

    public static void ChangeGameSpeed(float _speed)
    {
        Time.timeScale = _speed;
    }
}
