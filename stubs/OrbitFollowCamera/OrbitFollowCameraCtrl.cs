// Stand-in for the orbit-follow camera controller: a component that holds the camera's target,
// distance, angles and damping as the game sets them. Nothing is drawn, so the camera is where it
// is told to be at once, and camera tours and shakes end as soon as they start.
using System;
using UnityEngine;

public class OrbitFollowCameraCtrl : MonoBehaviour
{
    /// <summary> The controller of the current scene; set when it wakes. </summary>
    public static OrbitFollowCameraCtrl inst;

    public Camera cam;
    public Transform traceTarget;
    public bool start;
    public bool checkIsArrive;
    public bool isInAutoBattle;

    public float destDistance;
    public float destCameraRotUp;
    public float destCameraRotSide;
    public float maxDistance;
    public float minDistance;
    public Vector3 offset;

    public float moveDampingDuration;
    public float rotDampingDuration;
    public float zoomDampingDuration;

    /// <summary> Set by a skill shot; the game calls it once to put the camera back. </summary>
    public Action skillResetHandle;

    void Awake()
    {
        inst = this;
        if (cam == null)
            cam = GetComponentInChildren<Camera>();
    }

    void OnDestroy()
    {
        if (inst == this)
            inst = null;
    }

    /// <summary> Takes over the damping and limits set on the fields; they are read as they stand. </summary>
    public void Apply()
    {
    }

    public void SetTraceTarget(Transform target, bool immediately)
    {
        traceTarget = target;
    }

    /// <summary>
    /// Moves to the target at the given distance and angles for a while in real time; with nothing
    /// to animate the new values hold at once.
    /// </summary>
    public void ChangeInRealTime(Transform target, float distance, float rotUp, float rotSide, float duration,
        float moveInSpeed, float moveInTime, float zoomInSpeed, float zoomInTime, float rotInSpeed, float rotInTime, float heightOffset)
    {
        traceTarget = target;
        destDistance = distance;
        destCameraRotUp = rotUp;
        destCameraRotSide = rotSide;
    }

    /// <summary> Camera tours have no recorded path here: they end as soon as they start. </summary>
    public void SetTourCamera(string tourName)
    {
    }

    public void TourCamera(string tourName)
    {
    }

    public bool IsInTour()
    {
        return false;
    }

    public void ShakeCamera(string shakeName)
    {
    }
}
