using UnityEngine;

/// <summary>
/// The bar over an actor's head: its life (current of max), an icon (captain, boss), the cast bar
/// of a skill being cast, and a line of text for a team skill. It stays over the actor at the
/// actor's height (ResetOffset).
/// </summary>
public class LifeBar : FollowGameObject
{
    private UIProgressBar lifeProgress;
    private UISprite lifeBackground;
    private UISprite icon;
    private UIProgressBar castProgress;
    private UISprite castIcon;
    private UILabel attribute;

    private int maxLength = 1;
    private int curLength = 0;

    private bool casting = false;
    private float castTime = 0f;
    private float castElapsed = 0f;

    protected override void OnAwake()
    {
        base.OnAwake();
        lifeProgress = gameObject.GetChildControl<UIProgressBar>("UIPrg_Life");
        lifeBackground = gameObject.GetChildControl<UISprite>("UIPrg_Life/Spt_Background");
        icon = gameObject.GetChildControl<UISprite>("Spt_Icon");
        castProgress = gameObject.GetChildControl<UIProgressBar>("UIPrg_Cast");
        castIcon = gameObject.GetChildControl<UISprite>("UIPrg_Cast/Spt_Skill");
        attribute = gameObject.GetChildControl<UILabel>("Lbl_Attribute");

        if (castProgress != null)
        {
            castProgress.gameObject.SetActive(false);
        }
        if (attribute != null)
        {
            attribute.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (!casting)
        {
            return;
        }
        castElapsed += Time.deltaTime;
        if (castProgress != null)
        {
            castProgress.value = castTime > 0f ? Mathf.Clamp01(castElapsed / castTime) : 1f;
        }
        // The bar goes away once the cast time has run out.
        if (castElapsed >= castTime)
        {
            BreakCast();
        }
    }

    /// <summary>
    /// The bar stays this far above the actor's position (its model height).
    /// </summary>
    public void ResetOffset(Vector3 _offset)
    {
        offset = _offset;
    }

    public void ShowLifeBar(bool _show)
    {
        if (lifeProgress != null)
        {
            lifeProgress.gameObject.SetActive(_show);
        }
    }

    public void SetMaxLenth(int _max)
    {
        maxLength = _max;
        RefreshLife();
    }

    public void SetLenth(int _cur)
    {
        curLength = _cur;
        RefreshLife();
    }

    void RefreshLife()
    {
        if (lifeProgress != null)
        {
            // A maximum of 0 or less shows an empty bar.
            lifeProgress.value = maxLength > 0 ? (float)curLength / maxLength : 0f;
        }
    }

    /// <summary>
    /// The icon beside the bar (captain, boss); empty hides it.
    /// </summary>
    public void SetSprite(string _icon)
    {
        if (icon != null)
        {
            icon.spriteName = _icon;
            icon.gameObject.SetActive(!string.IsNullOrEmpty(_icon));
        }
    }

    /// <summary>
    /// The bar's fill and its background (a captain's bar, a player's, a mob's).
    /// </summary>
    public void SetSprite(string _bar, string _background)
    {
        if (lifeProgress != null)
        {
            UISprite fill = lifeProgress.foregroundWidget as UISprite;
            if (fill != null)
            {
                fill.spriteName = _bar;
            }
        }
        if (lifeBackground != null)
        {
            lifeBackground.spriteName = _background;
        }
    }

    /// <summary>
    /// Shows the cast bar with the skill's icon; it fills over _castTime seconds and then hides.
    /// </summary>
    public void StartCastBar(float _castTime, string _skillIcon)
    {
        casting = true;
        castTime = _castTime;
        castElapsed = 0f;
        if (castIcon != null)
        {
            castIcon.spriteName = _skillIcon;
        }
        if (castProgress != null)
        {
            castProgress.value = 0f;
            castProgress.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the cast bar (the cast was interrupted or ended) and hides it.
    /// </summary>
    public void BreakCast()
    {
        casting = false;
        if (castProgress != null)
        {
            castProgress.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a line of text over the bar (a team skill's description) and plays its tweens.
    /// </summary>
    public void ShowAttribute(string _text)
    {
        if (attribute == null)
        {
            return;
        }
        attribute.text = _text;
        attribute.gameObject.SetActive(true);
        attribute.gameObject.BeginTween(true, true);
    }
}
