/*
 * Plays one clip as a one-shot when actors enter, using the assigned AudioSource or, if none is
 * set, this object's own.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayAudioOnEnter : AbstractOnEnterListener
{
	public AudioClip clip;

	public AudioSource source;

	#region MONO

	private void Awake () {
		actionDelegate += PlaySound;

		if (source == null) {
			source = GetComponent<AudioSource>();
		}
	}
	#endregion

	private void PlaySound (List<Actor> actors, int numActorsInTrigger) {
		if (source != null && clip != null)
		{
			// PlayOneShot lets repeated entries overlap rather than restart the clip.
			source.PlayOneShot(clip);
		}
		else
		{
			Debug.LogWarning("No AudioClip or AudioSource found in PlayAudioOnEnter on " + name);
		}
	}

	private void OnDestroy() {
		if (source != null) {
			source.Stop();
			source.clip = null;
			Destroy(source);
		}
	}
}
