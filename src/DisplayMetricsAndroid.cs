using UnityEngine;

/// <summary>
/// The display metrics of the device, taken from the engine's Screen.
/// </summary>
public static class DisplayMetricsAndroid
{
    public static int WidthPixels
    {
        get { return Screen.width; }
    }

    public static int HeightPixels
    {
        get { return Screen.height; }
    }

    public static float XDPI
    {
        get { return Screen.dpi; }
    }

    public static float YDPI
    {
        get { return Screen.dpi; }
    }
}
