using UnityEngine;

/*
 * One conversation can contain one or many dialogues that will be executed sequentially. 
 */
public class Conversation : AbstractConversation
{
    [Space(10)]
    [Tooltip("If true, the conversation can be played again.")]
    public bool repeatable;

    protected bool hasPlayed;

    public override void PlayConversation(Actor.Name actorName = Actor.Name.None)
    {
        if (!hasPlayed || repeatable)
        {
            // Marked as played before the base checks run. A non-repeatable conversation with no
            // key, or one whose delay is cut off, will therefore never play later.
            hasPlayed = true;
            base.PlayConversation(actorName);
        }
    }
}
