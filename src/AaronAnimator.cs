using UnityEngine;
using System;

/// <summary>
/// Aaron's animation in another part of the game; this part only listens to its event.
/// </summary>
public class AaronAnimator : MonoBehaviour
{
    public static event Action HidePlayerControlls;
}
