/*
 * Starts the phone ringing the first time actors enter. It shows the sound wave object, enables
 * its animator and sprite, sets the Ringing animation flag and plays the audio. Awake caches these
 * components and logs any that are missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Phone : MonoBehaviour, IActorTriggerEnterListener
{
	public GameObject soundWaves;
	private Animator soundAnimator;
	private SpriteRenderer soundSprites;
	
	private Animator anim;
	private bool activated;
	private AudioSource source;

	private void Awake () {
		anim = GetComponent<Animator>();
		if (anim == null) {
			Debug.LogError("Failed to access phone Animator!");
		}

		if (soundWaves == null) {
			Debug.LogError("No soundWaves found");
		}
		else {
			soundAnimator = soundWaves.GetComponent<Animator>();
			soundSprites = soundWaves.GetComponent<SpriteRenderer>();
		}

		source = GetComponent<AudioSource>();
		if (source == null) {
			Debug.LogError("No AudioSource found on PhoneController");
		}
	}
	
	public void OnActorsEnter (List<Actor> actors, int numActorsInTrigger) {
		// The activated flag makes this one-shot, so later entries do nothing.
		if (!activated) {
			activated = true;

			soundWaves.SetActive(true);
			soundAnimator.enabled = soundSprites.enabled = true;

			anim.SetBool("Ringing", true);

			if (source != null) {
				source.Play();
			}
		}
	}

	private void OnDestroy() {
		if (source != null) {
			source.Stop();
			source.clip = null;
			Destroy(source);
			source = null;
		}
	}
}
