/*
 * Plays a random lift or drop clip through this object's AudioSource; an empty clip array or a
 * missing source plays nothing.
 */
using UnityEngine;

public class StoneCarryBehaviour : MonoBehaviour, ILiftBehaviour, IDropBehaviour {

	public AudioClip[] liftClips;
	public AudioClip[] dropClips;

	private AudioSource source;

	private void Awake () {
		source = GetComponent<AudioSource>();

		if (source == null)
		{
			Debug.LogWarning("AudioSource not found in " + name);
		}
	}
	
	public void HandleLift () {
		if (source != null && liftClips.Length > 0) {
			// Random.Range with ints excludes the maximum, so with three clips the index is 0, 1
			// or 2.
			source.PlayOneShot(liftClips[Random.Range(0, liftClips.Length)]);
		}
	}
	
	public void HandleDrop () {
		if (source != null && dropClips.Length > 0) {
			source.PlayOneShot(dropClips[Random.Range(0, dropClips.Length)]);
		}
	}
}
