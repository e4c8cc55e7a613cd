/*
 * Base for looping on-screen hint animations driven by iTween. StartHinting activates the object
 * and calls BootUp, which fades and scales it in and then calls the HandleBootUpComplete hook by
 * name. Subclasses chain further tweens from that hook and finish with RestartHinting, which waits
 * pauseBetweenLoops and boots again. StopHinting sets isShuttingDown, destroys every iTween on the
 * object and its children, and fades out before deactivating. Each step checks isRunning, so a
 * stopped loop does not restart. Hinting starts from a completed conversation (Execute) or from
 * actors entering a trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractVisualGuide : MonoBehaviour, IConversationCompleteBehaviour, IActorTriggerEnterListener
{
    protected Vector3 initPos;
    protected Vector3 initScale;
    /// <summary>
    /// Set by StopHinting and cleared by StartHinting.
    /// </summary>
    protected bool isShuttingDown;
    public bool startWithZeroOpacity = true;

    public float pauseBetweenLoops = 0.8f;

    protected bool isRunning
    {
        get
        {
            // False during the fade-out as well, so late tween callbacks don't start a new loop.
            return gameObject.activeSelf && !isShuttingDown;
        }
    }

    protected virtual void Awake()
    {
        // Captured in Awake, before any tween moves or scales the object, so loops can reset to
        // these values.
        initPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        initScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        
        // Only the alpha of the material colour is zeroed, so the first fade-in in BootUp starts
        // from invisible.
        if(startWithZeroOpacity)
        {
            Renderer r = renderer;
            if (r != null)
            {
                Color c = r.material.color;

                r.material.color = new Color(c.r, c.g, c.b, 0);
            }
        }
    }
  

    public void Execute()
    {
        StartHinting();
    }

    public virtual void OnActorsEnter(List<Actor> actors, int numActorsInTrigger)
    {
        StartHinting();
    }

    public virtual void StartHinting()
    {
        // A call while already running does nothing, so repeated triggers don't stack loops.
        if (!isRunning)
        {
            gameObject.SetActive(true);
            this.isShuttingDown = false;
            BootUp();

        }
    }

    protected virtual void BootUp()
    {
        if (isRunning)
        {
            


            // Fades in over 0.3 s while growing from 1.5 times the initial scale over 0.7 s.
            // iTween calls oncomplete by name through SendMessage, so the method name must stay in
            // sync.
            // Reset first, since a stop during an earlier loop may have left the scale changed.
            transform.localScale = initScale;
            iTween.FadeTo(this.gameObject, iTween.Hash("name", "Boot", "alpha", 1f, "time", 0.3f));
            iTween.ScaleFrom(this.gameObject, iTween.Hash("name", "Scale", "x", this.initScale.x * 1.5f, "y", this.initScale.y * 1.5f, "time", 0.7f, "easetype", "easeOutBack", "oncomplete", "HandleBootUpComplete"));
        }
    }

    /// <summary>
    /// Empty hook. Without an override the animation plays once and does not loop.
    /// </summary>
    protected virtual void HandleBootUpComplete()
    {
        
    }
   

    protected virtual void RestartHinting()
    {
        if (isRunning)
        {
            // With the default 0.8, the next BootUp starts 0.8 s after the loop's last callback.
            if (pauseBetweenLoops > 0)
            {
                StartCoroutine(PauseBeforeRestart(pauseBetweenLoops));
            }
            else
            {
                BootUp();
            }
        }
    }

    protected IEnumerator PauseBeforeRestart(float time)
    {
        yield return new WaitForSeconds(time);
        BootUp();
    }

    public virtual void StopHinting()
    {
        isShuttingDown = true;
        // Existing tweens are destroyed first so their oncomplete callbacks can't fire. The
        // fade-out tween is added after this, so it isn't among those destroyed.
        StopAllTweens();
        ShutDown();
    }

    protected virtual void ShutDown()
    {
        iTween.FadeTo(this.gameObject, iTween.Hash("name", "ShutDown", "alpha", 0f, "time", 0.3f, "oncomplete", "HandleShutDownComplete"));
    }

    protected virtual void HandleShutDownComplete()
    {
        // Reached only through the ShutDown fade's oncomplete.
        gameObject.SetActive(false);
    }

    protected virtual void StopAllTweens()
    {
        iTween[] allTweens = GetComponentsInChildren<iTween>();
        foreach (iTween tween in allTweens)
        {
            Destroy(tween);
        }
    }

}
