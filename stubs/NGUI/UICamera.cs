// Stand-in for the NGUI toolkit: UICamera, NGUI's input dispatcher. The Host delivers input by
// sending the messages (OnClick, OnPress, ...) itself; this keeps the state handlers read.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    // One pointer: where it is and how far it has moved since it went down.
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
    }

    static readonly List<UICamera> list = new List<UICamera>();

    // The raycast hit of the latest event; empty (no collider) when input comes from the Host.
    public static RaycastHit lastHit;

    // The pointer of the event being delivered.
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static ControlScheme currentScheme = ControlScheme.Touch;

    // The first enabled UICamera: the one that sends the events.
    public static UICamera eventHandler { get { return list.Count > 0 ? list[0] : null; } }

    // The camera of the event handler.
    public static Camera mainCamera
    {
        get
        {
            UICamera handler = eventHandler;
            return handler != null ? handler.cachedCamera : null;
        }
    }

    Camera mCam;

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null) mCam = GetComponent<Camera>();
            return mCam;
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
