/*
 * Watches for objects tagged Player, tracks their actors by name and notifies listener behaviours
 * as each actor enters or leaves. Awake wires listeners into an enter delegate and an exit
 * delegate. Each trigger callback handles one actor at a time and updates the name list before
 * notifying. The trigger can also deactivate its own GameObject on enter, on exit or never,
 * optionally after a delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerTrigger : MonoBehaviour
{
	public enum DeactivationTime
	{
		OnEnter = 0,
		OnExit = 1,
		Never = 2
	}

	public DeactivationTime autoDeactivate;

	[Range(0f, 10f)]
	public float deactivationDelay;

	[Space(10f)]
	[Tooltip("All of these must implement the IPlayerTriggerListener interface.")]
	public MonoBehaviour[] listeners;

	protected delegate void TriggerDelegate (List<Actor> actors, int numActorsInTrigger);
	
	protected TriggerDelegate enterTriggerDelegate;
	protected TriggerDelegate exitTriggerDelegate;

	/// <summary>
	/// Holds one entry per actor name, so a second collider of the same actor does not notify
	/// again.
	/// </summary>
	protected List<Actor.Name> ActorsInTriggerList;

	#region MONO
	protected void Awake ()
	{
		ActorsInTriggerList = new List<Actor.Name>();
		
		if (listeners.Length > 0) {
			foreach (MonoBehaviour behaviour in listeners) {
				// A behaviour may implement both interfaces and join both delegates; one that
				// implements neither is skipped without a message.
				if (behaviour is IActorTriggerEnterListener) {
					IActorTriggerEnterListener listener = (IActorTriggerEnterListener)behaviour;
					enterTriggerDelegate += listener.OnActorsEnter;
				}
				if (behaviour is IActorTriggerExitListener) {
					IActorTriggerExitListener listener = (IActorTriggerExitListener)behaviour;
					exitTriggerDelegate += listener.OnActorsExit;
				}
			}
		}
	}
	#endregion

	#region TRIGGERS
	protected void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			var actors = ActorUtil.GetAllActors(other.gameObject);

			foreach (var actor in actors)
			{
				// e.g. actors A and B arrive and A is already inside: only B is announced, with a
				// count of 2.
				if (!ActorsInTriggerList.Contains(actor.actorName))
				{
					var actorToEnterTrigger = new List<Actor>();
					ActorsInTriggerList.Add(actor.actorName);
					actorToEnterTrigger.Add(actor);
					
					if (enterTriggerDelegate != null)
					{
						// Called once per newly entered actor, with a list holding that actor alone.
						enterTriggerDelegate(actorToEnterTrigger, ActorsInTriggerList.Count);
					}
					
					if (autoDeactivate == DeactivationTime.OnEnter)
					{
						Deactivate();
					}
				}
			}
		}
	}
	
	protected void OnTriggerExit2D (Collider2D other) {
		if (other.tag == "Player") {

			var actors = ActorUtil.GetAllActors(other.gameObject);
			
			foreach (var actor in actors)
			{
				// Actors not recorded as inside are ignored, so exits never push the count below
				// zero.
				if (ActorsInTriggerList.Contains(actor.actorName))
				{
					var actorToExitTrigger = new List<Actor>();
					ActorsInTriggerList.Remove(actor.actorName);
					actorToExitTrigger.Add(actor);
				
					if (exitTriggerDelegate != null)
					{
						// The count is taken after removal, so the last actor to leave reports
						// zero.
						exitTriggerDelegate(actorToExitTrigger, ActorsInTriggerList.Count);
					}
				
					if (autoDeactivate == DeactivationTime.OnExit)
					{
						Deactivate();
					}
				}
			}
		}
	}
	#endregion


	#region DEACTIVATION
	/// <summary>
	/// Deactivates the gameobject this script is attached to immediately or after the specified deactivation delay.
	/// </summary>
	protected void Deactivate ()
	{
		if (deactivationDelay > 0)
		{
			StartCoroutine(DelayDeactivation(deactivationDelay));
		}
		else
		{
			DoDeactivate();
		}
	}
	
	/// <summary>
	/// Once the GameObject is inactive, Unity stops its coroutines, including any further pending
	/// deactivations.
	/// </summary>
	protected IEnumerator DelayDeactivation (float delay)
	{
		yield return new WaitForSeconds(delay);
		DoDeactivate();
	}
	
	protected void DoDeactivate ()
	{
		gameObject.SetActive(false);
	}
	#endregion

}
