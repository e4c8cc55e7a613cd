/*
 * Runs subscribed actions for trigger notifications, either at once or after a delay coroutine.
 * Subclasses add handlers to actionDelegate, usually in Awake; Action chooses the path and
 * DoAction invokes the handlers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractTriggerListener : MonoBehaviour
{
	protected delegate void ActionDelegate (List<Actor> actors, int numActorsInTrigger);
	protected ActionDelegate actionDelegate;

	public float delay;

	/// <summary>
	/// Holds only the most recently started delay, which is the one StopActionDelay cancels.
	/// </summary>
	protected IEnumerator routine;


	#region ACTION
	protected virtual void Action (List<Actor> actors, int numActorsInTrigger)
	{
		// A delay of zero or less runs the handlers immediately, within the same call.
		if (delay > 0)
		{
			routine = DelayAction(delay, actors, numActorsInTrigger);
			StartCoroutine(routine);
		}
		else
		{
			DoAction(actors, numActorsInTrigger);
		}
	}
	
	protected virtual IEnumerator DelayAction (float delay, List<Actor> actors, int numActorsInTrigger)
	{
		yield return new WaitForSeconds(delay);
		DoAction(actors, numActorsInTrigger);
	}
	
	protected virtual void DoAction (List<Actor> actors, int numActorsInTrigger)
	{
		if (actionDelegate != null) 
		{
			actionDelegate(actors, numActorsInTrigger);
        }
	}
	#endregion


	#region HELPERS
	public void StopActionDelay ()
	{
		if (routine != null) StopCoroutine(routine);
	}
	#endregion
}
