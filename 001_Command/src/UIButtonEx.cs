/*
 * NGUI button that plays a default click sound and recolors its label to match the button state.
 * OnInit finds a UILabelEx among the children when none is assigned.
 */
using UnityEngine;

public class UIButtonEx : UIButton
{
    public const string Def_Click_Audio = "ui_btn_click";

    public enum AnimaType
    {
        None,
        Jelly,
    }

    public UILabelEx content = null;
    public bool useDisabled = false;

    private UIWidgetSound widgetSound;

    [SerializeField]
    private Color labelNormal = Color.white;
    [SerializeField]
    private Color labelGrey = Color.grey;
    [SerializeField]
    private Color effectNormal = Color.black;
    [SerializeField]
    private Color effectGrey = Color.black;

    protected override void OnInit()
    {
        base.OnInit();

        if (content == null)
        {
            content = this.GetComponentInChildrenFast<UILabelEx>();
        }
        widgetSound = GetComponent<UIWidgetSound>();
    }

    protected override void OnClick()
    {
        base.OnClick();
        // A UIWidgetSound on the same object plays its own sound, so the default click sound is
        // used only when that component is absent.
        if (widgetSound == null && SoundManager.instance != null)
        {
            SoundManager.instance.PlaySound(Def_Click_Audio);
        }
    }

    protected override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        switch (state)
        {
            case State.Normal:
            case State.Hover:
            case State.Pressed:
                SetLabelColor(labelNormal, effectNormal);
                break;
            case State.Disabled:
                // Without useDisabled, the disabled state leaves the label in the colors it had
                // last, so it does not turn grey.
                if (!useDisabled)
                    return;
                SetLabelColor(labelGrey, effectGrey);
                break;
        }
    }

    void SetLabelColor(Color _color, Color _effectColor)
    {
        if (content != null)
        {
            content.color = _color;
            content.effectColor = _effectColor;
        }
    }
}
