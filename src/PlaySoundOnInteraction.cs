/*
 * Plays one randomly picked clip from interactionClip through the given AudioSource on each
 * interaction.
 */
using UnityEngine;

/// <summary>
/// Plays a random audio clip when the interaction is executed.
/// </summary>
public class PlaySoundOnInteraction : MonoBehaviour, IInteraction
{
	#region public properties
	public AudioSource source;
	public AudioClip[] interactionClip;
	#endregion

	#region unity callbacks
	private void Awake()
	{
		if (source == null)
			Debug.LogWarning ("No Audio Source found on" + name);
		
		if (interactionClip.Length == 0)
			Debug.LogWarning ("No audio clip found on" + name);
	}
	#endregion

	#region ImplementationInteraction
	public void Activate(Actor actor)
	{
		Debug.Log ("interaction");
		if (source != null && interactionClip.Length > 0) 
		{
			// The int overload of Random.Range excludes its upper bound, so 3 clips give an index
			// of 0, 1 or 2.
			int index = Random.Range (0, interactionClip.Length);
			source.PlayOneShot (interactionClip [index]);
		}
	}
	#endregion
}
