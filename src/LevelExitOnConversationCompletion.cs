using UnityEngine;

/// <summary>
/// Level exit executed by conversation completion event.
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class LevelExitOnConversationCompletion : MonoBehaviour, IConversationCompleteBehaviour
{
	#region public properties
	/// <summary>
	/// The name of the scene to load.
	/// </summary>
	public string levelToLoad = string.Empty;
	/// <summary>
	/// The amount of Parcours that will be unlocked on level exit.
	/// </summary>
	public float parcoursToUnlock;
	/// <summary>
	/// The exit sound.
	/// </summary>
	public AudioClip exitSound;
	#endregion
	
	#region events
	// delegate and event for level exit
	public static event System.Action <string, float> ExitLevel;
	#endregion
	
	#region private members
	/// <summary>
	/// The audio source.
	/// </summary>
	protected AudioSource source;
	#endregion

	#region unity callbacks
	protected virtual void Awake()
	{
		source = GetComponent <AudioSource>();
		if (exitSound == null)
			Debug.Log ("No exit sound available in " + this.name);
		if (source == null)
			Debug.Log ("No AudioSource available in " + this.name);
	}
	#endregion
	
	#region implementations
	/// <summary>
	/// Progress is stored before the sound plays. The delay sent is the clip length in seconds, or
	/// 0 without source or clip.
	/// </summary>
	public void Execute()
	{
		// A zero or negative amount stores no progress.
		if (parcoursToUnlock > 0f)
			PlayerProgress.SetProgress (ProgressConverter.ConvertForStorage (parcoursToUnlock), true);
		
		float length = 0f;
		
		if (source != null && exitSound != null) 
		{
			length = exitSound.length;
			source.PlayOneShot (exitSound);
		}
		
		OnExitLevel (length);
	}
	#endregion
	
	#region event senders
	protected void OnExitLevel(float delay)
	{
		if (ExitLevel != null)
			ExitLevel (levelToLoad, delay);
	}
	#endregion
}
