using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts a label's number up (or down) to a target: each frame the shown value closes the
/// remaining gap by speed times the frame time (at least 1), so large gains run fast at first and
/// slow down at the end. onFinished runs when the target is reached.
/// </summary>
public class UIGrowthValue : MonoBehaviour
{
    /// <summary>
    /// What the number stands for (score, gold, ...); the label shows the whole number.
    /// </summary>
    public LabelType type;

    public int currentValue = 0;
    public int targetValue = 0;

    /// <summary>
    /// Share of the remaining gap closed per second.
    /// </summary>
    public float speed = 10f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private UILabel label;
    private bool running = false;

    /// <summary>
    /// Starts counting _label from _from to _to at _speed. The label shows _from at once.
    /// </summary>
    public static UIGrowthValue Begin(UILabel _label, float _from, float _to, float _speed, LabelType _type = default(LabelType))
    {
        UIGrowthValue growth = NGUITools.AddMissingComponent<UIGrowthValue>(_label.gameObject);
        growth.label = _label;
        growth.type = _type;
        growth.speed = _speed;
        growth.currentValue = (int)_from;
        growth.targetValue = (int)_to;
        growth.enabled = true;
        growth.running = true;
        growth.ShowValue();
        return growth;
    }

    /// <summary>
    /// Counts on from the value shown now to _target.
    /// </summary>
    public void SetTarget(int _target)
    {
        targetValue = _target;
        running = true;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }

        if (currentValue != targetValue)
        {
            int gap = targetValue - currentValue;
            int step = (int)(gap * Mathf.Clamp01(speed * Time.deltaTime));
            if (step == 0)
            {
                step = gap > 0 ? 1 : -1;
            }
            currentValue += step;
            ShowValue();
        }

        if (currentValue == targetValue)
        {
            running = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void ShowValue()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
        if (label != null)
        {
            label.text = currentValue.ToString();
        }
    }
}
