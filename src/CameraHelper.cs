/*
 * Converts between world units and screen pixels for the main orthographic camera, and reports the
 * viewport size in both.
 */
using UnityEngine;

public static class CameraHelper
{
    public static float pixelsToUnits(int px)
    {
        return getScaling() * px;
    }

    public static int unitsToPixels(float units)
    {
        // Floors, so any fractional pixel is dropped.
        return Mathf.FloorToInt(units / getScaling());
    }

    public static float getViewportWidthUnits()
    {
        // Width uses the whole screen's aspect, not the camera's pixel rect.
        return 2 * Camera.main.orthographicSize * getAspect();
    }

    public static float getViewportHeightUnits()
    {
        return 2 * Camera.main.orthographicSize;
    }

    public static int getViewportWidthPixels()
    {
        return unitsToPixels(getViewportWidthUnits());
    }

    public static int getViewportHeightPixels()
    {
        return unitsToPixels(getViewportHeightUnits());
    }

    public static float getAspect()
    {
        return (float)Screen.width / Screen.height;
    }

    public static float getScaling()
    {
        Camera camera = Camera.main;
        // One pixel spans twice the orthographic size over the pixel height; size 5 at 1000 pixels
        // high gives 0.01 units per pixel.
        return 2.0f * camera.orthographicSize / camera.pixelHeight;
    }
}
