/*
 * Animates a coin that pops up from a point, bounces once, flies to a world point under a UI
 * widget and then hides. Init resets the state, rolls a random launch velocity and places
 * GoldEndPos at the world position of the NGUI target. Update advances the current Stage each
 * frame, and EndHandle moves to the next stage whenever a stage's end condition is met: First and
 * Second are falling arcs that end below the start height, Fly steers toward GoldEndPos, and
 * WaitHide pauses briefly. The last step fires the callback once and deactivates the coin, which a
 * later Init can reuse.
 */
using UnityEngine;
using System;

public class GoldCoinCtrl : MonoBehaviour
{
    /// <summary>
    /// Tuning values: the launch vertical speed range, the second bounce as a fraction of the
    /// launch speed, the fall deceleration per second, the maximum sideways tilt in degrees, the
    /// fly acceleration and its cap, the spin in degrees per second, and the shrink rate with its
    /// floor.
    /// </summary>
    public float fireStartMinYSpeed = 20;
    public float frieStartMaxYSpeed = 30;
    public float secondRate = 0.8f;
    public float fireSpeedReduce = 10;
    public float fireAngleVertical = 5;
    public float flySpeedAdd = 10;
    public float flySpeedMax = 20;
    public float rotateYSpeed = 1400;
    public float minScale = 0.5f;
    public float reduceScaleRate = 0.5f;

    /// <summary>
    /// The turn factor is Damping times deltaTime, which Lerp clamps to 1, so with any frame longer
    /// than 0.01 s the heading snaps straight to the target.
    /// </summary>
    const float Damping = 100;
    const float BackRate = 0.3f;
    const float WaitHideTime = 0.1f;
    const float fireAngleHorizontal = 360;

    Vector3 curTargetPos = Vector3.zero;
    public float flyStartSpeed;

    public TrailRenderer trailRender;
    /// <summary>
    /// Start height; both arcs end when the coin drops below it.
    /// </summary>
    float backYPos;
    Action onEndEvent;
    bool isStart;
    Stage stage;
    float curWaitHideTime;
    GameObject endNguiGo = null;

    float curFlySpeed;
    float startYSpeed;
    float curXSpeed;
    float curYSpeed;
    float curZSpeed;

    public enum Stage
    {
        First,
        Second,
        Fly,
        WaitHide,
        End
    }
    
	public void Init(Vector3 _startPos, GameObject _endGo, Action _onEndEvent)
    {
        backYPos = _startPos.y;
        endNguiGo = _endGo;
        onEndEvent = _onEndEvent;
        RandomValue();        
        gameObject.SetActive(true);
        isStart = true;
        stage = Stage.First;
        gameObject.transform.position = _startPos;
        curWaitHideTime = 0;
        trailRender.enabled = false;
        ChangeLayerRecursively(gameObject.transform, Layer.Default);
        // GoldEndPos is placed once here from the widget and the camera's destDistance; Fly
        // rereads it every frame.
        GoldEndPos.instance.gameObject.transform.position = UI3DWidgetManager.NguiToWorld(endNguiGo.transform.position, OrbitFollowCameraCtrl.inst.destDistance);
    }

    private void RandomValue()
    {
        // The sideways speed is tan(tilt) times the vertical speed; e.g. a 5° tilt at 25 gives
        // about 2.19.
        float ySpeed = UnityEngine.Random.Range(fireStartMinYSpeed, frieStartMaxYSpeed);
        float xSpeed = UnityEngine.Random.Range(-fireAngleVertical, fireAngleVertical);
        float ySpeedRadian = UnityEngine.Random.Range(0, fireAngleHorizontal);
        startYSpeed = ySpeed;
        curYSpeed = startYSpeed;
        curXSpeed = Mathf.Tan(Mathf.Deg2Rad * xSpeed) * curYSpeed;
        // That sideways speed is turned by a random angle around the vertical: its sine goes to Z
        // and its cosine stays on X, so the speed keeps its size whatever the angle.
        curZSpeed = Mathf.Sin(Mathf.Deg2Rad * ySpeedRadian) * curXSpeed;
        curXSpeed *= Mathf.Cos(Mathf.Deg2Rad * ySpeedRadian);
    }

    void Update()
    {
        if(!isStart)
        {
            return;
        }

        transform.Rotate(new Vector3 (0,rotateYSpeed, 0) * Time.deltaTime);

        switch(stage)
        {
            case Stage.First:
            case Stage.Second:
                // Simple per-frame step: the sideways speeds stay constant and the vertical speed
                // drops by fireSpeedReduce per second. At 25 and 10 the coin peaks after 2.5 s.
                Vector3 newPos = transform.position + new Vector3(curXSpeed * Time.deltaTime, curYSpeed * Time.deltaTime, curZSpeed * Time.deltaTime);
                transform.position = newPos;
                curYSpeed -= fireSpeedReduce * Time.deltaTime;
                if(newPos.y < backYPos)
                {
                    EndHandle();                    
                }
                break;

            case Stage.WaitHide:
                curWaitHideTime += Time.deltaTime;
                if (curWaitHideTime > WaitHideTime)
                {
                    EndHandle();
                }
                break;

            case Stage.Fly:
                // The target is reread each frame, so the coin follows GoldEndPos if it moves.
                curTargetPos = GoldEndPos.instance.gameObject.transform.position;
                Vector3 newDir = curTargetPos - transform.position;
                Vector3 targetDir = newDir.normalized;
                
                // 转向方向
                Vector3 curDir = transform.forward;
                curDir = Vector3.Lerp(curDir, targetDir, Damping * Time.deltaTime);
                curDir = curDir.normalized;

                //瞬间速度
                Vector3 curSpeed = curDir * curFlySpeed * Time.deltaTime;

                // 位置更新
                Vector3 newMovePos = transform.position + curSpeed;
                transform.position = newMovePos;

                // 是否已经完成
                Vector3 endDir = curTargetPos - newMovePos;
                // Arrival means the flattened remaining direction is 90° or more away from this
                // frame's target direction (the coin has passed the target), or the coin is within
                // 1 unit of it.
                endDir.y = 0;
                endDir.Normalize();
                curFlySpeed += flySpeedAdd * Time.deltaTime;
                curFlySpeed = Mathf.Min(curFlySpeed, flySpeedMax);
                if (Vector3.Angle(targetDir, endDir) >= 90 || (curTargetPos - transform.position).sqrMagnitude <= 1)
                {
                    EndHandle();                    
                }

                // Shrinks each frame until the next step would go below minScale, then keeps its
                // scale.
                float newScale = gameObject.transform.localScale.x - Time.deltaTime * reduceScaleRate;
                if (newScale < minScale)
                {
                    return;
                }
                gameObject.transform.localScale = new Vector3 (newScale, newScale, newScale);
                break;
        }
    }

    public void EndHandle()
    {
        switch(stage)
        {
            case Stage.First:
                // The second arc restarts exactly at backYPos at secondRate of the launch speed,
                // e.g. 25 × 0.8 = 20.
                curYSpeed = startYSpeed * secondRate;
                transform.position = transform.position.SetY(backYPos);
                stage = Stage.Second;
                break;

            case Stage.Second:
                curFlySpeed = flyStartSpeed;
                curTargetPos = GoldEndPos.instance.gameObject.transform.position;
                trailRender.enabled = true;
                stage = Stage.Fly;
                // The trail and the Gold layer are switched on only for the flight toward the UI.
                ChangeLayerRecursively(gameObject.transform, Layer.Gold);
                break;

            case Stage.Fly:
                transform.position = GoldEndPos.instance.gameObject.transform.position;
                stage = Stage.WaitHide;
                break;

            case Stage.WaitHide:
                // The callback fires at most once and is cleared. The scale is reset for reuse,
                // and with isStart false Update does nothing until the next Init.
                if(onEndEvent != null)
                {
                    onEndEvent();
                    onEndEvent = null;
                }
                gameObject.SetActive(false);
                isStart = false;
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                stage = Stage.End;
                break;

            default:
                Debug.LogError("error stage");
                break;
        }
    }

    public void ChangeLayerRecursively(Transform _parent, int _layer)
    {
        // Only descendants get the layer; the object passed in keeps its own.
        foreach (Transform child in _parent.transform)
        {
            child.gameObject.layer = _layer;
            ChangeLayerRecursively(child, _layer);
        }
    }
}
