/*
 * Base for conversation triggers. PlayConversation refuses an empty key, optionally waits
 * playDelay seconds in a coroutine, and then raises the static ConversationTriggered event with
 * the key, this instance and an actor name. The actor name is kept only for generic conversations.
 * CompleteConversation runs the completion behaviours that Awake gathered and can then deactivate
 * the object, so Awake must have run before completion for those behaviours to fire.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Sprites;

/*
 * One conversation can contain one or many dialogues that will be executed sequentially. 
 */ 
public abstract class AbstractConversation : MonoBehaviour, IConversation
{
     //-----Delegates and events
    public static event System.Action<string, IConversation, Actor.Name> ConversationTriggered;
    protected delegate void BehaviourDelegate();

    /// <summary>
    /// Multicast delegate built in Awake from completionBehaviours; it stays null when no listed
    /// behaviour implements IConversationCompleteBehaviour.
    /// </summary>
    protected BehaviourDelegate behaviourDelegate;

    [Range(0, 10)]
    public float playDelay;
    public bool isGeneric;
    /// <summary>
    /// An empty key blocks playback: PlayConversation only logs a warning.
    /// </summary>
    public string key = string.Empty;

    //Behaviour
    [Tooltip("Reference to an ICompleteConversationBehaviour script that is executed once the conversation is over.")]
    public MonoBehaviour[] completionBehaviours;

    [Space(10)]
    [Tooltip("Hides this game object once the conversation is over.")]
    public bool hideOnCompletion = true;

    protected virtual void Awake()
    {
        if (completionBehaviours.Length > 0)
        {
            IConversationCompleteBehaviour behaviour;
            // Entries that don't implement the interface are skipped without any warning.
            foreach (MonoBehaviour go in completionBehaviours)
            {
                if (go is IConversationCompleteBehaviour)
                {
                    behaviour = ((IConversationCompleteBehaviour)go);
                    behaviourDelegate += behaviour.Execute;
                }
            }
        }
    }

    public virtual void PlayConversation(Actor.Name actorName = Actor.Name.None)
    {
        if (key == string.Empty)
        {
            Debug.LogWarning("No key set in conversation trigger " + gameObject.name);
            return;
        }

        // With playDelay 2, the event fires two seconds later through DelayPlayback. A Unity
        // coroutine stops if the object is deactivated before then.
        if (playDelay > 0)
        {
            StartCoroutine(DelayPlayback(playDelay, actorName));
        }
        else
        {
            OnConversationTrigger(actorName);
        }
    }

    public virtual void CompleteConversation()
    {
        if (behaviourDelegate != null)
        {
            // Behaviours run in the order they were listed, before the optional hide.
            behaviourDelegate();
        }

        if (hideOnCompletion)
        {
            // Deactivating also stops any DelayPlayback coroutine still pending on this component.
            gameObject.SetActive(false);
        }
    }

    protected virtual IEnumerator DelayPlayback(float delay, Actor.Name actorName = Actor.Name.None)
    {
        yield return new WaitForSeconds(delay);
        OnConversationTrigger(actorName);
    }

    protected void OnConversationTrigger(Actor.Name actorName = Actor.Name.None)
    {
        // Non-generic conversations always report Actor.Name.None, whatever actor was passed in.
        actorName = isGeneric ? actorName : Actor.Name.None;

        if (ConversationTriggered != null)
            ConversationTriggered(key, this, actorName);
    }
}
