/*
 * Plays the conversation whenever the switch changes state, both on and off.
 */
using UnityEngine;

public class SwitchTriggeredConversation : Conversation, ISwitchListener
{
	#region ISwitchListener implementations
	public void Activate()
	{
		PlayConversation();
	}
	
	public void Deactivate()
	{
		PlayConversation();
	}
	#endregion
}
