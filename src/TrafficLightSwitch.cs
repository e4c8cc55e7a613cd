/*
 * Runs a timed light phase when used while off. Both buttons are disabled, and this switch and any
 * listener that is also a traffic light switch show the waiting animation. After two seconds the
 * switch turns on. It stays on in steps of greenTime until no crossing detector reports occupancy,
 * then re-enables the buttons and turns off. Occupancy arrives through CrossingDetector's static
 * events, which are subscribed while the switch is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficLightSwitch : Switch, ISwitch, ISwitchListener, ITrafficLightSwitch {

	public AudioClip buttonSound;
	public Collider2D otherButtonCollider;

	private AudioSource source;
	private bool lightPhaseRunning;
	
	private bool blockDeactivation;
	
	private Collider2D triggerCollider;

	/// <summary>
	/// The first green phase uses ten seconds; Deactivate sets this to 5, so every later phase
	/// waits in 5-second steps.
	/// </summary>
	private float greenTime = 10f;

	#region MONO
	protected override void Awake ()
	{
		base.Awake();
		
		source = GetComponent<AudioSource>();
		if (source == null)
		{
			Debug.LogWarning("No Audio Source found on TrafficLightSwitch");
		}

		if (buttonSound == null) {
			Debug.LogWarning("No Buttonsound found on TrafficLightSwitch");
		}

		if (otherButtonCollider == null) {
			Debug.LogWarning("No other button collider found on TrafficLightSwitch");
		}

		triggerCollider = GetComponent<Collider2D> ();
	}
	#endregion
	
	#region SWITCH
	public override void Use (Actor actor)
	{
		// Ignores use while a phase runs or while the switch is already on.
		if (CurrentState == State.Off && !lightPhaseRunning)
		{
			PlayButtonSound();
			triggerCollider.enabled = otherButtonCollider.enabled = false;

			StartCoroutine(RunLightPhase());
		}
	}
	#endregion
	
	#region LIGHT PHASE
	protected IEnumerator RunLightPhase ()
	{
		StartWaiting();

		foreach (MonoBehaviour m in listeners) {
			ITrafficLightSwitch listener = m as ITrafficLightSwitch;

			if (listener != null) {
				listener.StartWaiting();
			}
		}
		
		yield return new WaitForSeconds(2f);

		Activate();
		
		// e.g. if the crossing is crowded at the first check, the light stays on for another
		// greenTime and then checks again.
		while (true)
		{
			yield return new WaitForSeconds(greenTime);
		
			if (!blockDeactivation)
			{
				Debug.Log("Crossing is clear: deactivate");

				Deactivate();
				
				break;
			}
		}
	}

	public void StartWaiting () {
		lightPhaseRunning = true;
		anim.SetTrigger("Waiting");
	}

	public void Activate () {
		CurrentState = State.On;
	}

	public void Deactivate () {
		triggerCollider.enabled = otherButtonCollider.enabled = true;
		// Clearing lightPhaseRunning here is what lets Use start a new phase.
		lightPhaseRunning = false;
		greenTime = 5;
		CurrentState = State.Off;
	}
	#endregion
	
	#region SOUND
	private void PlayButtonSound ()
	{
		if (source != null && buttonSound != null)
		{
			source.PlayOneShot(buttonSound, 1f);
		}
	}
	#endregion
	
	#region BLOCKER
	protected void OnEnable ()
	{
		// Subscribing on enable and unsubscribing on disable keeps disabled or destroyed switches
		// from receiving the static events.
		CrossingDetector.CrossingCrowdedEvent += HandleCrossingCrowdedEvent;
		CrossingDetector.CrossingClearedEvent += HandleCrossingClearedEvent;
		
	}
	
	protected void OnDisable ()
	{
		CrossingDetector.CrossingCrowdedEvent -= HandleCrossingCrowdedEvent;
		CrossingDetector.CrossingClearedEvent -= HandleCrossingClearedEvent;
	}

	private void HandleCrossingClearedEvent ()
	{
		Debug.Log("HandleCrossingClearedEvent");
		blockDeactivation = false;
	}
	
	private void HandleCrossingCrowdedEvent ()
	{
		Debug.Log("HandleCrossingCrowdedEvent");
		blockDeactivation = true;
	}
	#endregion

	protected void OnDestroy ()
	{
		if (source != null)
		{
			source.Stop();
			source.clip = null;

			Destroy(source);
		}
	}
}
