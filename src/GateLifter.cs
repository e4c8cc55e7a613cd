using UnityEngine;
using System;

/// <summary>
/// The gate of another part of the game; this part only listens to its event.
/// </summary>
public class GateLifter : MonoBehaviour
{
    public static event Action<Transform> GateUnlocked;
}
