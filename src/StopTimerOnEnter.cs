/*
 * Cancels another listener's pending delayed action when actors enter; an unset target is logged
 * on Awake and ignored afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class StopTimerOnEnter : AbstractOnEnterListener
{
	public AbstractTriggerListener timerBehaviour;
	
	#region MONO

	private void Awake () {
		actionDelegate += StopRemoteTimer;
		if (timerBehaviour == null) {
			Debug.LogError("No timer behaviour set in StopTimerOnEnter on " + name + "!");
		}
	}
	#endregion
	
	
	#region TIMER
	private void StopRemoteTimer (List<Actor> actors, int numActorsInTrigger) {
		if (timerBehaviour != null) {
			// Only that listener's most recently started delay is cancelled.
			timerBehaviour.StopActionDelay();
		}
	}
	#endregion
}
