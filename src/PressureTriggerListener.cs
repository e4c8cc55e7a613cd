/*
 * Relays trigger counts to its power router, whose power test passes while the count reaches
 * actorsNeeded.
 */
using System.Collections.Generic;
using UnityEngine;

public class PressureTriggerListener : PowerRouter, IActorTriggerEnterListener, IActorTriggerExitListener {

	public int actorsNeeded = 1;

	private int numActors;

	#region POWER
	protected override void Awake () {
		powerTestDelegate += TestForActors;

		base.Awake();
	}
	#endregion

	public void OnActorsEnter (List<Actor> actors, int numActorsInTrigger) {
		numActors = numActorsInTrigger;

		// Entering does not check the count here; power-on fires whenever hasPower holds.
		if (hasPower) {
			CallPowerOnDelegate();
		}
	}
	public void OnActorsExit (List<Actor> actors, int numActorsInTrigger) {
		numActors = numActorsInTrigger;

		// e.g. with actorsNeeded 2, a count dropping from 2 to 1 fails the test and turns power
		// off.
		if (hasPower && !powerTestDelegate()) {
			CallPowerOffDelegate();
		}
	}
	
	private bool TestForActors () {
		return numActors >= actorsNeeded;
	}
}
