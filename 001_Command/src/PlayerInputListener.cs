/*
 * Turns ground and object clicks into requests. In tower-defense dungeons, clicks become ground
 * hits or camera drags. Elsewhere, a double click makes the hero run, holding the button moves the
 * hero, and releasing on an object selects it. A shared static flag throttles held moves.
 */
using UnityEngine;
using System.Collections;

public class PlayerInputListener : InputListener
{
    /// <summary>
    /// Held moves are blocked for this long after each send, so at most about four are sent per
    /// second.
    /// </summary>
    private const float DelayInput = 0.25f;
    /// <summary>
    /// Two presses closer together than this count as a double click.
    /// </summary>
    private const float DoubleClickTime = 0.3f;
    private float lastClickTime = 0f;
    private bool isMouseDown = false;

    private bool isMouseMove = false;
    private Vector3 lastMouseDest = Vector3.zero;

    /// <summary>
    /// This flag is static, so every listener shares one throttle.
    /// </summary>
    [System.NonSerialized]
    public static bool canInput = true;

    protected override void OnClick_Ground(Vector3 _dest)
    {
        // The current dungeon must exist here, since it is read without a null check.
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DE_TowerDefense)
        {
            TdClickGroundHandle(_dest);
            return;
        }

        if (!Singleton<DungeonMgr>.Instance.IsCanInput())
        {
            return;
        }

        // Ground clicks do nothing unless an actor has focus.
        if (null == Singleton<FocusActor>.Instance.Target)
        {
            return;
        }

        if (Input.GetMouseButtonDown((int)MouseButton.Left))
        {
            isMouseDown = true;
            // For example, presses at 1.00s and 1.20s give 0.20 < 0.3, so the hero runs.
            // lastClickTime then resets to 0, so a third press starts a new pair.
            if (Time.time - lastClickTime < DoubleClickTime)
            {
                lastClickTime = 0f;
                PluginSingleton<IndicatorMgr>.Instance.Play(_dest);
                Req.SendMsg(ReqType.HERO_RUN, _dest);
                StartCoroutine(ResetDelayInput());
                // Returning here keeps the same frame from also sending a move. The run is not
                // gated by canInput.
                return;
            }
            else
            {
                lastClickTime = Time.time;
            }
        }
        // While the button stays down after a press, a move is sent whenever the throttle allows.
        if (Input.GetMouseButton((int)MouseButton.Left) && isMouseDown && canInput)
        {
            PluginSingleton<IndicatorMgr>.Instance.Play(_dest);
            Req.SendMsg(ReqType.HERO_MOVE, _dest);
            StartCoroutine(ResetDelayInput());
        }
    }

    private void TdClickGroundHandle(Vector3 _dest)
    {
        // The release is checked first. A press that turned into a drag sends no ground hit.
        if (Input.GetMouseButtonUp((int)MouseButton.Left))
        {
            isMouseDown = false;
            if (isMouseMove)
            {
                return;
            }
            Req.SendMsg(ReqType.HIT_GROUND, _dest);
            PluginSingleton<IndicatorMgr>.Instance.Play(_dest);
        }

        if (Input.GetMouseButton((int)MouseButton.Left))
        {
            // A fresh press records its start point and clears drag mode.
            if (!isMouseDown)
            {
                lastMouseDest = _dest;
                isMouseMove = false;
                isMouseDown = true;
            }

            if (isMouseMove)
            {
                // Sends the point mirrored through the press point. A press at (0,0,0) with the
                // pointer at (2,0,1) sends (-2,0,-1), so the camera moves against the drag.
                Req.SendMsg(ReqType.CAMERA_MOVE, lastMouseDest - (_dest - lastMouseDest));
            }
            else if (Vector3.Distance(lastMouseDest.SetY(0f), _dest.SetY(0f)) > PluginSingleton<GeneralDefine>.Instance.TDMouseMoveDis)
            {
                isMouseMove = true;
            }
        }
    }

    protected override void OnClick_Object(GameObject _object, Vector3 _dest)
    {
        if (Singleton<DungeonMgr>.Instance.CurDungeon.dungeonType == DungeonType.DE_TowerDefense)
        {
            TdClickGroundHandle(_dest);
            return;
        }

        if (!Singleton<DungeonMgr>.Instance.IsCanInput())
        {
            return;
        }

        // Selection happens on release. Objects without a fight object entry for their sid are
        // ignored.
        if (Input.GetMouseButtonUp((int)MouseButton.Left))
        {
            BaseObject baseObj = _object.GetComponent<BaseObject>();
            BaseFightObj baseFightObj = Singleton<ObjectControlMgr>.Instance.GetObject<BaseFightObj>(baseObj.sid);
            if (baseFightObj == null)
            {
                return;
            }
            ActorProjectorMgr.SetTargetOutLine(baseObj);
            Req.SendMsg(ReqType.SELECT_OBJ, baseObj.sid, baseFightObj.RefreshId);
        }
    }

    /// <summary>
    /// Runs as a coroutine, clearing the shared flag for DelayInput seconds.
    /// </summary>
    IEnumerator ResetDelayInput()
    {
        canInput = false;
        yield return new WaitForSeconds(DelayInput);
        canInput = true;
    }

    protected override void OnTest()
    {
        base.OnTest();
    }
}
