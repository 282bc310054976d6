/*
 * Switches the city between a fake background object and the real city objects, depending on which
 * staged window opens. Awake stores the instance, caches the fake background's main texture in a
 * static field and subscribes to window-open messages; OnDestroy unsubscribes.
 */
using UnityEngine;

public class CityStaticObjects : MonoBehaviour
{
    public static CityStaticObjects instance = null;

    public static Texture fakeTexture;
    public GameObject fakeBg;
    public GameObject cityObjects;

    void Awake()
    {
        instance = this;

        if (fakeBg != null)
        {
            Renderer render = fakeBg.GetComponentInChildrenFast<Renderer>();
            if (render != null && render.material != null)
            {
                fakeTexture = render.material.mainTexture;
            }
        }
        WinMsg.RegisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
    }

    void OnDestroy()
    {
        WinMsg.UnregisterMsg(WinMsgType.WindowOpen, OnWindowOpen);
    }

    public void ToggleFakeBg(bool _useFakeBg)
    {
        fakeBg.SetActive(_useFakeBg);
        // Exactly one of the two objects is active after each call.
        cityObjects.SetActive(!_useFakeBg);
    }

    void OnWindowOpen(object[] _window)
    {
        // The first message argument is cast to BaseWindow; only Staged-group windows switch the
        // background.
        BaseWindow win = (BaseWindow)_window[0];
        if (win.uiWindow.groupType == WindowGroupType.Staged)
        {
            ToggleFakeBg(win.uiWindow.useFakeBg);
        }
    }
}
