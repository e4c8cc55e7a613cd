/*
 * Plays the conversation when a collider tagged Player enters. If triggeredByActors is set, only
 * Actors under that collider whose name is in the list trigger it, and each of them plays it with
 * its own name.
 */
using UnityEngine;

/// <summary>
/// A conversation trigger that starts when entering a trigger collider.
/// </summary>
public class ConversationTrigger : Conversation 
{
	#region Public properties
	[Space (10)]
	public Actor.Name[] triggeredByActors;
	#endregion

	#region unity callbacks
	protected void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player") 
		{
			if (triggeredByActors == null || triggeredByActors.Length == 0)
			{
				PlayConversation();
			} 
			else 
			{
			
				Actor[] actors = other.gameObject.GetComponentsInChildren <Actor>();

				foreach (Actor actor in actors) 
				{
					if(System.Array.IndexOf (triggeredByActors, actor.actorName) > -1)
					{
						PlayConversation (actor.actorName);
					}
				}
			}
		}
	}
	#endregion
}
