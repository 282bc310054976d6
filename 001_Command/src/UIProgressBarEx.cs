using UnityEngine;

/// <summary>
/// A progress bar with a label (its first label below it) that the windows write the value into,
/// e.g. "120/300".
/// </summary>
public class UIProgressBarEx : UIProgressBar
{
    [SerializeField]
    UILabel mContent;

    public UILabel content
    {
        get
        {
            if (mContent == null)
            {
                mContent = this.GetComponentInChildrenFast<UILabel>();
            }
            return mContent;
        }
    }
}
