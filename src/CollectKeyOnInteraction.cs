using UnityEngine;

/// <summary>
/// Creates a key pickup that is stored in ItemCache if interaction is executed.
/// 
/// Note: If keyName is empty, the game object name is used
/// </summary>
public class CollectKeyOnInteraction : MonoBehaviour, IInteraction 
{
	#region events
	public static event System.Action <string> KeyCollect;
	#endregion

	#region public properties
	[Tooltip ("Optional key name. If not set, the game object name will be used.")]
	public string keyName;
	#endregion

	#region IInteraction implementation
	/// <summary>
	/// An empty keyName uses the object's name. The key is stored only by KeyCollect subscribers.
	/// </summary>
	public void Activate(Actor actor)
	{
		if (KeyCollect != null)
			KeyCollect (keyName == string.Empty?this.name:keyName);
	}
	#endregion
}
