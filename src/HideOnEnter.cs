/*
 * Disables this object's renderer when actors enter, leaving the object itself active.
 */
using UnityEngine;
using System.Collections.Generic;

public class HideOnEnter : AbstractOnEnterListener
{
	#region MONO

	private void Awake () {
		actionDelegate += Hide;
	}
	#endregion
	
	
	#region HIDING
	private void Hide (List<Actor> actors, int numActorsInTrigger) {
		if (renderer != null) {
			renderer.enabled = false;
		}
	}
	#endregion
}
