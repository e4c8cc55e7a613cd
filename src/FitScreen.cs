/*
 * Sets the camera's orthographic size so the map's full width fills the screen at 100 pixels per
 * unit. For example, a 2000 px map on a 16:9 screen gives 1125 px and a size of 5.625.
 */
using UnityEngine;

public class FitScreen : MonoBehaviour
{
    public Camera MainCamera;
    public Sprite Levelmap;
    private float _aspectRationDevice;

    //Use this for initialization
    void Start()
    {
        _aspectRationDevice = (float)Screen.width / Screen.height;

        float mapHeightPixels = Levelmap.rect.width / _aspectRationDevice;
        MainCamera.orthographicSize = mapHeightPixels / 2 / 100;
    }
}
