/*
 * Inverts the switch: Activate disables this object's 2D collider and Deactivate enables it.
 */
using UnityEngine;

public class StreetBlocker : MonoBehaviour, ISwitchListener {

	#region SWITCH
	public void Activate () {
		if (gameObject.collider2D) {
			gameObject.collider2D.enabled = false;
		}
	}
	
	public void Deactivate () {
		if (gameObject.collider2D) {
			gameObject.collider2D.enabled = true;
		}
	}
	#endregion
}
