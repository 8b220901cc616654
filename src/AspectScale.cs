using UnityEngine;

/// <summary>
/// Fits art made for one aspect ratio to the screen's.
/// </summary>
public static class AspectScale
{
    private const float FOUR_BY_THREE = 4f / 3f;
    private const float TABLET_TOLERANCE = 0.05f;

    public static float ScreenAspect
    {
        get { return Screen.height == 0 ? 0f : (float)Screen.width / Screen.height; }
    }

    /// <summary>
    /// The screen is (about) 4:3.
    /// </summary>
    public static bool Is4x3Tablet
    {
        get { return Mathf.Abs(ScreenAspect - FOUR_BY_THREE) < TABLET_TOLERANCE; }
    }

    /// <summary>
    /// How much wider the screen is than the given aspect (1 when equal).
    /// </summary>
    public static float GetRelativeAspectRatio(float aspect)
    {
        return ScreenAspect / aspect;
    }

    /// <summary>
    /// Scales the target by the screen's aspect against the reference aspect (relativeToScreen), or by
    /// the value itself; the width always, the height too when scaleHeight; only when the condition allows.
    /// </summary>
    public static void Rescale(Transform target, float aspect, bool relativeToScreen, bool scaleHeight, ScaleCondition condition)
    {
        float factor = relativeToScreen ? GetRelativeAspectRatio(aspect) : aspect;
        if ((condition == ScaleCondition.ScaleUpOnly && factor < 1f) || (condition == ScaleCondition.ScaleDownOnly && factor > 1f))
        {
            return;
        }
        Vector3 scale = target.localScale;
        scale.x *= factor;
        if (scaleHeight)
        {
            scale.y *= factor;
        }
        target.localScale = scale;
    }
}
