/*
 * Estimates the physical screen diagonal in inches from the resolution and DPI, caching it after
 * the first nonzero result, and combines it with the aspect ratio from UIManager to decide whether
 * the device counts as a smartphone.
 */
using System;
using Game.UI;
using UnityEngine;

public static class ScreenSizeHelper
{
    public static bool isRuntimeIpad { get { return false; } }
    public static bool isRuntimeIpadRetina { get { return false; } }
    private static float _screenSize = 0;

    public static float ScreenSize
    {
        get
        {
            if (_screenSize == 0) _screenSize = GetScreenSize();
            return _screenSize;
        }
    }

    public static bool isSmartphone() {
        // Not a smartphone when the diagonal is over 6 inches and the height is over 1000 pixels;
        // otherwise a smartphone if the aspect ratio is above 1.4 or the diagonal is at most 7
        // inches.
        return !(ScreenSize > 6 && Screen.currentResolution.height > 1000) && (IsWideScreen || ScreenSize <= 7);
    }

    public static bool IsWideScreen {
        get {
            if (UIManager.GetScreenAspectRatio() > 1.4f) {
                return true;
            }
            return false;
        }
    }

    private static float GetScreenSize()
    {
        var width = Screen.currentResolution.width/Screen.dpi;
        var height = Screen.currentResolution.height/Screen.dpi;

        return (float) Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2));
    }
}
