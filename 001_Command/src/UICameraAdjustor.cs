using UnityEngine;

/// <summary>
/// Works out the screen's aspect ratio class once at launch (CalcResolution). Window prefabs may
/// have a layout per ratio, named with the ratio as suffix (e.g. "Win_Main_4_3").
/// </summary>
public class UICameraAdjustor
{
    public enum ResolutionRatio
    {
        _16_9,
        _16_10,
        _3_2,
        _4_3,
    }

    /// <summary>
    /// The design ratio of the UI: 16:9.
    /// </summary>
    public const float DesignAspect = 16f / 9f;

    public static ResolutionRatio Resolution = ResolutionRatio._16_9;

    /// <summary>
    /// Extra height, as a fraction of the design height, that a screen narrower than 16:9 needs to
    /// show the whole design width: 0 on 16:9 and wider screens, e.g. 1/3 on 4:3.
    /// </summary>
    public static float DeltaHeight = 0f;

    public static void CalcResolution()
    {
        float width = Screen.width;
        float height = Screen.height;
        if (width <= 0f || height <= 0f)
        {
            Resolution = ResolutionRatio._16_9;
            DeltaHeight = 0f;
            return;
        }

        float aspect = width > height ? width / height : height / width;

        // The nearest of the known ratios.
        ResolutionRatio best = ResolutionRatio._16_9;
        float bestDiff = Mathf.Abs(aspect - 16f / 9f);
        CheckRatio(aspect, 16f / 10f, ResolutionRatio._16_10, ref best, ref bestDiff);
        CheckRatio(aspect, 3f / 2f, ResolutionRatio._3_2, ref best, ref bestDiff);
        CheckRatio(aspect, 4f / 3f, ResolutionRatio._4_3, ref best, ref bestDiff);
        Resolution = best;

        DeltaHeight = aspect < DesignAspect ? DesignAspect / aspect - 1f : 0f;
    }

    private static void CheckRatio(float _aspect, float _ratio, ResolutionRatio _value, ref ResolutionRatio _best, ref float _bestDiff)
    {
        float diff = Mathf.Abs(_aspect - _ratio);
        if (diff < _bestDiff)
        {
            _best = _value;
            _bestDiff = diff;
        }
    }

    /// <summary>
    /// The ratio as used in prefab names, e.g. "16_9".
    /// </summary>
    public static string GetResolution()
    {
        return Resolution.ToString().TrimStart('_');
    }

    /// <summary>
    /// High definition: the screen is at least 1280 pixels on its long side.
    /// </summary>
    public static bool IsHD()
    {
        return Mathf.Max(Screen.width, Screen.height) >= 1280;
    }
}
