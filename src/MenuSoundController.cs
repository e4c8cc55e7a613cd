/*
 * Plays an opener clip once and then switches the same AudioSource to a looping clip. Start only
 * begins when the source and both clips exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuSoundController : MonoBehaviour {

	public AudioClip openerClip;
	public AudioClip loopClip;

	private AudioSource source;

	// Use this for initialization
	void Start () {
		source = this.GetComponent<AudioSource>();
		if (source == null) {
			Debug.LogWarning("No AudioSource found in MainMenu");
		}

		if (openerClip == null) {
			Debug.LogWarning("No opener clip found in MusicLoopController");
		}
		if (loopClip == null) {
			Debug.LogWarning("No loop clip found in MusicLoopController");
		}

		if (source != null && openerClip != null && loopClip != null) {
			source.clip = openerClip;
			source.Play();

			// The swap happens half a second before the opener ends, so a 10 s opener hands over
			// to the loop at 9.5 s.
			StartCoroutine(WaitForOpenerToComplete(openerClip.length - 0.5f));
		}
	}

	IEnumerator WaitForOpenerToComplete(float time) {
		yield return new WaitForSeconds(time);
		source.clip = loopClip;
		source.loop = true;
		source.Play();
	}

	void OnDestroy() {
		if (source != null) {
			source.Stop();
			// Playback is stopped and the clip cleared before the AudioSource component is
			// removed.
			source.clip = null;
			Destroy(source);
		}
	}
}
