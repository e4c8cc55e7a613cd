using UnityEngine;
using System;

/// <summary>
/// Tofu's barking in another part of the game; this part only listens to its event.
/// </summary>
public class BarkingTofu : MonoBehaviour
{
    public static event Action<Actor> StartBarking;
}
