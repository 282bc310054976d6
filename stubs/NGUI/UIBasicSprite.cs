// Stand-in for the NGUI toolkit: UIBasicSprite, what sprites and textures share (draw type, flip, fill).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] Type mType = Type.Simple;
    [SerializeField] Flip mFlip = Flip.Nothing;
    [SerializeField] float mFillAmount = 1.0f;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }

    // How much of a Filled sprite is shown, 0 to 1.
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
