/*
 * Plays activationClip on this object's AudioSource when its switch turns on, optionally looped,
 * and plays deactivationClip once when it turns off.
 */
using UnityEngine;

public class SwitchTriggeredSound : MonoBehaviour, ISwitchListener 
{
	public AudioClip activationClip;
	public AudioClip deactivationClip;
	public bool loopActivationClip;

	private AudioSource source;

	#region Unity callbacks
	protected virtual void Awake()
	{
		source = GetComponent<AudioSource>();
		if (source == null)
			Debug.LogError ("Failed to access AudioSource in " + name);
	}
	#endregion

	#region ISwitchListener implementations
	public void Activate()
	{
		if (source != null && activationClip != null) 
		{
			source.loop = loopActivationClip;
			source.clip = activationClip;
			if (loopActivationClip)
				source.Play ();
			else
				source.Play ();
		}
	}
	
	public void Deactivate()
	{
		// Stops the running clip first, so a looping activation clip ends even when no
		// deactivation clip is set.
		if (source != null && source.isPlaying)
			source.Stop ();

		if (source != null && deactivationClip != null) 
		{
			source.clip = deactivationClip;
			source.loop = false;
			source.Play ();
		}
	}
	#endregion

	#region helper methods
	/// <summary>
	/// Stops the AudioSource, clears its clip and removes the component when this is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (source != null) 
		{
			source.Stop ();
			source.clip = null;
			Destroy (source);
		}
	}
	#endregion
}
