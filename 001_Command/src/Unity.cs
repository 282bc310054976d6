using UnityEngine;

/// <summary>
/// Short helpers over the engine: scene loading, component lookup, vector component setters,
/// animation speed and packed colours.
/// </summary>
public static class Unity
{
    /// <summary>
    /// Starts loading the scene in the background, added to the open scene when _additive.
    /// </summary>
    public static AsyncOperation LoadLevel(string _sceneName, bool _additive)
    {
        if (_additive)
            return Application.LoadLevelAdditiveAsync(_sceneName);
        return Application.LoadLevelAsync(_sceneName);
    }

    /// <summary>
    /// The T on the object; when it has none and _addIfMissing is set, a new one is added.
    /// </summary>
    public static T GetComponent<T>(GameObject _go, bool _addIfMissing) where T : Component
    {
        if (_go == null)
            return null;

        T comp = _go.GetComponent<T>();
        if (comp == null && _addIfMissing)
            comp = _go.AddComponent<T>();
        return comp;
    }

    public static Vector3 SetX(Vector3 _v, float _x)
    {
        _v.x = _x;
        return _v;
    }

    public static Vector3 SetY(Vector3 _v, float _y)
    {
        _v.y = _y;
        return _v;
    }

    public static Vector3 SetZ(Vector3 _v, float _z)
    {
        _v.z = _z;
        return _v;
    }

    /// <summary>
    /// Sets the playing speed of every clip of the animation (0 pauses it, 1 is normal).
    /// </summary>
    public static void ChangeAnimationSpeed(Animation _anim, float _speed)
    {
        if (_anim == null)
            return;

        foreach (AnimationState state in _anim)
        {
            state.speed = _speed;
        }
    }

    /// <summary>
    /// Sets the playing speed of one clip of the animation.
    /// </summary>
    public static void ChangeAnimationSpeed(Animation _anim, string _clipName, float _speed)
    {
        if (_anim == null || string.IsNullOrEmpty(_clipName))
            return;

        AnimationState state = _anim[_clipName];
        if (state != null)
            state.speed = _speed;
    }

    /// <summary>
    /// Sets the speed of every Animation and Animator on the object and below it.
    /// </summary>
    public static void ChangeObjectAnimSpeed(GameObject _go, float _speed)
    {
        if (_go == null)
            return;

        Animation[] anims = _go.GetComponentsInChildren<Animation>(true);
        for (int i = 0; i < anims.Length; i++)
        {
            ChangeAnimationSpeed(anims[i], _speed);
        }

        Animator[] animators = _go.GetComponentsInChildren<Animator>(true);
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].speed = _speed;
        }
    }

    /// <summary>
    /// A colour packed as 0xRRGGBBAA, e.g. 0xFFFF00FF is opaque yellow.
    /// </summary>
    public static Color Uint2Color(uint _color)
    {
        float r = ((_color >> 24) & 0xFF) / 255f;
        float g = ((_color >> 16) & 0xFF) / 255f;
        float b = ((_color >> 8) & 0xFF) / 255f;
        float a = (_color & 0xFF) / 255f;
        return new Color(r, g, b, a);
    }
}
