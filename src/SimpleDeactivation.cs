/*
 * Hides this game object when its switch turns on. Turning the switch off does nothing, so the
 * object stays hidden.
 */
using UnityEngine;

public class SimpleDeactivation : MonoBehaviour, ISwitchListener
{
	#region Unity callbacks
	private void Awake()
	{
		Debug.LogWarning ("SimpleDeactivation on " + name + " is OUTDATED! Use SimpleInteraction with HideOnInteraction listener instead.");
	}
	#endregion

	#region ISwitchListener implementations
	public void Activate()
	{
		if (gameObject.activeSelf) 
		{
			gameObject.SetActive (false);
		}
	}

	public void Deactivate()
	{
	}
	#endregion

}
