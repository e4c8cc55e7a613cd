using UnityEngine;

/// <summary>
/// Sets the target frame rate to FrameRate, 60 by default, during Awake.
/// </summary>
public class InitPhoneFPS : MonoBehaviour
{
    public int FrameRate = 60;

    void Awake()
    {
        Application.targetFrameRate = FrameRate;
    }
}
