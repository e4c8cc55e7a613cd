using UnityEngine;

/// <summary>
/// Fade-in or -out the camera.
/// </summary>
public class CameraFade : MonoBehaviour {
    /// <summary>
    /// The fade time.
    /// </summary>
    public float fadeTime = 1.2f;

    /// <summary>
    /// Add fading behaviour to the camera.
    /// </summary>
    public void Start () {
        iTween.CameraFadeAdd();
    }

    /// <summary>
    /// Fades out the camera to completely black.
    /// </summary>
    public void FadeOutCamera() {
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", fadeTime));
    }
    
    /// <summary>
    /// Fades in the camera from completely black to be fully visible.
    /// </summary>
    public void FadeInCamera() {
        iTween.CameraFadeFrom(iTween.Hash("alpha", 0f, "amount", 1f, "time", fadeTime));
    }
}
