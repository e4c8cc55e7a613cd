/*
 * Counts distinct actors inside a 2D trigger and runs a replaceable action when their number
 * reaches NumActorsNeeded. The default action, set in Start, is the exit check. It needs every key
 * in KeysNeeded to be in ItemCache, then stores the unlocked parcours, plays the exit sound and
 * raises ExitLevelEvent with the level name and the sound's length as the delay. Subclasses can
 * swap the action through SetTriggerMethod and run it through ExecuteAction.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class Trigger : MonoBehaviour
{
    public delegate bool TriggerAction();

    #region public members
    /// <summary>
    /// The level to load when the levelExit is executed.
    /// </summary>
    public string LevelToLoad = "MainMenu";
    /// <summary>
    /// The amount of actors inside this trigger needed to execute the action.
    /// </summary>
    public int NumActorsNeeded;
    /// <summary>
    /// The amount of parcours to unlock on level exit.
    /// </summary>
    public float UnlockParcours;
    /// <summary>
    /// Array of keys that need to be collected by the player.
    /// Can be used to prevent the level exit.
    /// </summary>
    public string[] KeysNeeded;
    public AudioClip exitSound;
    #endregion

    #region events
    // delegate and event for level exit
    public static event System.Action<string, float> ExitLevelEvent;
    #endregion

    #region private members
    protected AudioSource source;
    /// <summary>
    /// Actors are tracked by name, so several colliders of the same actor count only once.
    /// </summary>
    private List<Actor.Name> ActorsInTriggerList;
    private TriggerAction action;
    #endregion

    #region Unity callbacks
    protected virtual void Awake()
    {
        source = GetComponent<AudioSource>();
        if (source == null)
            Debug.Log("No AudioSource available in " + this.name);
    }

    protected virtual void Start()
    {
        ActorsInTriggerList = new List<Actor.Name>();

        // An out-of-range count is reset to 1; for example, 0, or 3 with two available actors,
        // becomes 1.
        if (NumActorsNeeded < 1 || NumActorsNeeded > SceneManager.availableActors.Count)
        {
            NumActorsNeeded = 1;
            Debug.Log("setting num actors needed in Trigger to " + NumActorsNeeded);
        }

        SetTriggerMethod(new TriggerAction(PerformExitCheck));
    }
    #endregion

    #region unity callbacks
    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        Actor[] actors = other.gameObject.GetComponentsInChildren<Actor>();

        foreach (Actor actor in actors)
        {
            if (!ActorsInTriggerList.Contains(actor.actorName))
            {
                ActorsInTriggerList.Add(actor.actorName);

                // Fires only on the entry that makes the count equal, not on later ones. With 2
                // needed, A then B entering runs the action, and B leaving and entering again runs
                // it again.
                if (ActorsInTriggerList.Count == NumActorsNeeded)
                {
                    ExecuteAction();
                }
            }
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        Actor[] actors = other.gameObject.GetComponentsInChildren<Actor>();

        foreach (Actor actor in actors)
        {
            if (ActorsInTriggerList.Contains(actor.actorName))
            {
                ActorsInTriggerList.Remove(actor.actorName);
            }
        }
    }
    #endregion

    #region helper methods
    protected void SetTriggerMethod(TriggerAction action)
    {
        this.action = action;
    }

    protected bool ExecuteAction()
    {
        // Without an action the result is false.
        return (action != null) ? action() : false;
    }

    protected bool HasAllKeys()
    {
        // A null or empty key list counts as having all keys; the first missing key ends the
        // check.
        if (KeysNeeded != null)
        {
            foreach (string key in KeysNeeded)
            {
                if (!ItemCache.HasKey(key))
                {
                    Debug.Log("Key " + key + " wasn't collected, yet.");
                    return false;
                }
            }
        }

        return true;
    }

    protected void OnExitLevelEvent(float delay=0)
    {
        if (ExitLevelEvent != null)
            ExitLevelEvent(LevelToLoad, delay);
    }

    protected bool PerformExitCheck()
    {
        if (HasAllKeys())
        {
            if (UnlockParcours > 0f)
                PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(UnlockParcours), true);

            Debug.Log("Play exit sound");

            if (source != null && exitSound != null)
            {
                source.PlayOneShot(exitSound);
                // The sound's length is passed as the delay with the event.
                OnExitLevelEvent(exitSound.length);
            }
            else
            {
                OnExitLevelEvent();
            }
            // True tells callers such as ExitSwitch that the exit went ahead.
            return true;
        }

        return false;
    }
    #endregion
}
