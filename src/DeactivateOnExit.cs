/*
 * Turns off every listed target GameObject when actors exit, and logs a warning instead if the
 * list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeactivateOnExit : AbstractOnExitListener
{
	public GameObject[] targets;
	
	
	#region MONO

	private void Awake () {
		actionDelegate += Hide;
	}
	#endregion
	
	
	#region SHOWING
	/// <summary>
	/// Ignores the actors and count, so any exit deactivates all targets.
	/// </summary>
	private void Hide (List<Actor> actors, int numActorsInTrigger) {
		if (targets.Length > 0) {
			foreach (GameObject go in targets) {
				go.SetActive(false);
			}
		}
		else {
			Debug.LogWarning("No targets set in DeactivateOnExit behaviour on " + name + "!");
		}
	}
	#endregion
}
