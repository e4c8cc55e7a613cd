using UnityEngine;
using System;

/// <summary>
/// The platform of another part of the game; this part only listens to its events.
/// </summary>
public class PlatformController : MonoBehaviour
{
    public static event Action PlatformIdle;
    public static event Action<Transform> PlatformReady;
    public static event Action<Transform> PlatformDeparted;
    public static event Action PlatformArrived;
}
