/*
 * Restricts the base conversation to entering actors whose names appear in limitToActors.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayActorRestrictedConversationOnEnter : PlayConversationOnEnter
{
	public Actor.Name[] limitToActors;

	#region CONVERSATION

	protected override void PlayConversation (List<Actor> actors, int numActorsInTrigger) {

		// The order of limitToActors sets priority: the first listed name found among the actors
		// wins, and an empty array plays nothing.
		foreach (Actor.Name name in limitToActors) 
		{
			foreach (Actor actor in actors) 
			{
				if (actor.actorName == name) {
					base.PlayConversation(new List<Actor> { actor }, numActorsInTrigger);
					return;
				}
			}
		}
	}
	#endregion
}
