using UnityEngine;

public class UIWidgetSound : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
    }

    public string soundName = "ui_btn_click";
    /// <summary>
    /// Delay before the sound is played.
    /// </summary>

    public float delay = 0f;

    /// <summary>
    /// Event that will trigger the sound to be played.
    /// </summary>

    public Trigger trigger = Trigger.OnClick;

    /// <summary>
    /// Whether the trigger state is "on". Useful for things like checkboxes.
    /// </summary>

    bool mIsOver = false;

    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            // mIsOver is shared by the hover and press triggers. Only a change of state reaches
            // PlaySound.
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }

        if (enabled)
        {
            if ((isOver && trigger == Trigger.OnMouseOver) ||
                (!isOver && trigger == Trigger.OnMouseOut))
            {
                PlaySound();
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // A repeated press or release with the same value plays nothing.
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }

        if (enabled)
        {
            if ((isPressed && trigger == Trigger.OnPress) ||
                (!isPressed && trigger == Trigger.OnRelease))
            {
                PlaySound();
            }
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            PlaySound();
        }
    }

    void OnSelect(bool isSelected)
    {
        if (enabled)
        {
            // Losing selection is always forwarded. Gaining it is forwarded only under the
            // controller scheme, where it acts as a hover.
            if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
                OnHover(isSelected);
        }
    }

    /// <summary>
    /// Play the specified sound.
    /// </summary>

    public void PlaySound()
    {
        // The delay is passed on to SoundManager, not counted here.
        if (string.IsNullOrEmpty(soundName) || SoundManager.instance == null)
            return;

        SoundManager.instance.PlaySound(soundName, delay);
    }
}
