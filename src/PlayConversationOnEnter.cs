/*
 * Starts the assigned conversation with the first entering actor's name once enough triggers have
 * been skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayConversationOnEnter : AbstractOnEnterListener
{
	public Conversation conversation;
	public int playOnTimesTriggered;
	
	#region MONO

	private void Awake () {
		actionDelegate += PlayConversation;
	}
	#endregion
	
	
	#region CONVERSATION
	protected virtual void PlayConversation (List<Actor> actors, int numActorsInTrigger) {
		if (conversation != null) {
			// playOnTimesTriggered counts skipped triggers down; e.g. 2 skips the first two
			// entries and plays on the third and on each one after.
			if (playOnTimesTriggered <= 0)
			{
				conversation.PlayConversation(actors[0].actorName);
			}
			else
			{
				playOnTimesTriggered--;
			}
		}
		else {
			Debug.LogWarning("No conversation set in PlayConversationOnEnter of " + name);
		}
	}
	#endregion
}
