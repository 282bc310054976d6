using System;
using UnityEngine;

/// <summary>
/// A health or energy orb dropped by a mob: it pops up from where it dropped, then flies to the
/// fighter that picks it up; on arrival it runs the pick-up action and hides itself, which hands
/// it back to ActorProjectorMgr's pool. SetStart(false) holds it in place while the fight is
/// paused.
/// </summary>
public class BloodCtrl : MonoBehaviour
{
    public float popHeight = 1f;
    public float popTime = 0.3f;
    public float flySpeed = 8f;
    public float arriveDistance = 0.3f;

    Vector3 startPos;
    GameObject target;
    Action onArrive;
    bool isStart;
    float elapsed;

    public void Init(Vector3 _startPos, GameObject _target, Action _onArrive)
    {
        startPos = _startPos;
        target = _target;
        onArrive = _onArrive;
        elapsed = 0f;
        transform.position = _startPos;
        gameObject.SetActive(true);
        isStart = true;
    }

    public void SetStart(bool _start)
    {
        isStart = _start;
    }

    void Update()
    {
        if (!isStart)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < popTime)
        {
            float t = elapsed / popTime;
            transform.position = startPos + Vector3.up * (popHeight * Mathf.Sin(t * Mathf.PI * 0.5f));
            return;
        }
        if (target == null)
        {
            Arrive();
            return;
        }
        Vector3 dest = target.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, dest, flySpeed * Time.deltaTime);
        if (Vector3.Distance(transform.position, dest) <= arriveDistance)
        {
            Arrive();
        }
    }

    void Arrive()
    {
        isStart = false;
        Action act = onArrive;
        onArrive = null;
        target = null;
        gameObject.SetActive(false);
        if (act != null)
        {
            act();
        }
    }
}
