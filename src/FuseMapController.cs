using UnityEngine;
using System;

/// <summary>
/// The fuse map of another part of the game; this part only listens to its events.
/// </summary>
public class FuseMapController : MonoBehaviour
{
    public static event Action ShowControlls;
    public static event Action HideControlls;
}
