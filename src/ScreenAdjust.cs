using UnityEngine;

/// <summary>
/// Design resolution and world scale shared by position checks.
/// </summary>
public static class ScreenAdjust {
    public static float DesignWidth = 750;//design in this resulation
    public static float DesignHeight = 1334;

    /// <summary>
    /// 100 pixels per world unit, so 1334 pixels of design height span 13.34 units.
    /// </summary>
    public static float Pix2Unit = 0.01f;
}
