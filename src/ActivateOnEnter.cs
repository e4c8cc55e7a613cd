/*
 * Turns on every listed target GameObject when actors enter, and logs a warning instead if the
 * list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateOnEnter : AbstractOnEnterListener
{
	public GameObject[] targets;
	
	
	#region MONO

	private void Awake () {
		actionDelegate += Show;
	}
	#endregion
	
	
	#region SHOWING
	/// <summary>
	/// Ignores the actors and count, so any entry activates all targets.
	/// </summary>
	private void Show (List<Actor> actors, int numActorsInTrigger) {
		if (targets.Length > 0) {
			foreach (GameObject go in targets) {
				go.SetActive(true);
			}
		}
		else {
			Debug.LogWarning("No targets set in ActivateOnEnter behaviour on " + name + "!");
		}
	}
	#endregion
}
