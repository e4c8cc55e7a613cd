/*
 * Plays the assigned conversation for the interacting actor, optionally only when that actor's
 * name equals actorLimitation.
 */
using UnityEngine;

public class PlayConversationOnInteraction : MonoBehaviour, IInteraction
{
	#region public members
	public Conversation conversation;

	[Space (8)]
	public bool limitToActor;
	public Actor.Name actorLimitation;
	#endregion

	#region IInteraction implementation
	public void Activate(Actor actor)
	{
		if (conversation != null) 
		{
			// With limitToActor off, any actor passes.
			if(!limitToActor || actorLimitation == actor.actorName)
			{
				conversation.PlayConversation (actor.actorName);
			}
		} 
		else 
		{
			Debug.LogWarning ("No conversation attached to PlayConversationOnInteraction on " + name);
		}
	}
	#endregion
}
