/*
 * A bag item that flies between two world positions. MoveTo shows it and replays its TweenPosition
 * from the start, and the tween's finish callback hides it again.
 */
using UnityEngine;

public class FlyItemGroup : BagItemGroup
{
    TweenPosition tweenPosition;

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        tweenPosition = _parent.GetComponent<TweenPosition>();
        // Disabled so the tween does not play until MoveTo starts it.
        tweenPosition.enabled = false;

        EventDelegate.Set(tweenPosition.onFinished, Hide);
    }

    public void MoveTo(Vector3 fromPos, Vector3 toPos)
    {
        tweenPosition.worldSpace = true;
        tweenPosition.from = fromPos;
        tweenPosition.to = toPos;
        parent.gameObject.SetActive(true);
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
    }

    public void Hide()
    {
        parent.gameObject.SetActive(false);
    }
}
