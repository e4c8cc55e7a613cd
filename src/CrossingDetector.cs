/*
 * Tracks which actors occupy a crossing and raises static events when it becomes occupied or
 * empty. Activate and Deactivate switch its collider, and all detectors share the same two events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrossingDetector : MonoBehaviour, ISwitchListener {

	/// <summary>
	/// An actor's name is stored once per collider inside, so an actor with several colliders stays
	/// listed until its last collider leaves.
	/// </summary>
	List<Actor.Name> colliding = new List<Actor.Name>();

	public static event Action CrossingCrowdedEvent;
	public static event Action CrossingClearedEvent;

	public void Activate () {
		if (gameObject.collider2D) {
			gameObject.collider2D.enabled = true;
		}
	}
	
	public void Deactivate () {
		if (gameObject.collider2D) {
			gameObject.collider2D.enabled = false;
		}
	}


	private void OnTriggerEnter2D (Collider2D other) {
		// Counting before adding makes the crowded event fire only on the change from empty to
		// occupied.
		int currentNumber = colliding.Count;

		// Every Actor on the entering object and its children is recorded.
		Actor[] actors = other.gameObject.GetComponentsInChildren<Actor>();
		foreach (var actor in actors) {
			colliding.Add(actor.actorName);
		}

		if (currentNumber == 0 && colliding.Count > 0) {
			OnCrossingCrowded();
		}
	}

	private void OnTriggerExit2D (Collider2D other) {
		var actors = other.gameObject.GetComponentsInChildren<Actor>();
		foreach (var actor in actors) {
			// Remove drops one occurrence per actor, matching one Add per collider entry.
			if (colliding.Contains(actor.actorName)) {
				colliding.Remove(actor.actorName);
			}
		}

		// Fires on every exit that leaves the list empty, even if it was already empty.
		if (colliding.Count == 0) {
			OnCrossingCleared();
		}
		
	}

	protected void OnCrossingCrowded () {
		if (CrossingCrowdedEvent != null) {
			CrossingCrowdedEvent();
		}
	}

	protected void OnCrossingCleared () {
		if (CrossingClearedEvent != null) {
			CrossingClearedEvent();
		}
	}
}
