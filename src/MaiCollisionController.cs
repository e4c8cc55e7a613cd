/*
 * Entering or leaving a trigger tagged "Tunnel" sets the animator's Crawling flag and raises the
 * static EnterTunnel or ExitTunnel event.
 */
using UnityEngine;
using System;

/// <summary>
/// Mai crawls while she is in a tunnel, an area tagged "Tunnel".
/// </summary>
public class MaiCollisionController : DefaultCollisionController
{
    public static event Action EnterTunnel;
    public static event Action ExitTunnel;

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        // The base call lets any trigger's IAlterables react, tunnel or not.
        base.OnTriggerEnter2D(other);

        if (other.tag == "Tunnel")
        {
            // anim must have been handed over through SetAnimator before any tunnel trigger is
            // reached.
            anim.SetBool("Crawling", true);
            if (EnterTunnel != null)
            {
                EnterTunnel();
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Tunnel")
        {
            anim.SetBool("Crawling", false);
            if (ExitTunnel != null)
            {
                ExitTunnel();
            }
        }
    }
}
