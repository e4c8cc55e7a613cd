/*
 * Mirrors a switch's state in the Animator's Green flag: Activate sets it true, Deactivate sets it
 * false, and nothing happens without an Animator.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour, ISwitchListener {

	private Animator anim;

	
	#region MONO
	private void Awake () {
		anim = gameObject.GetComponent<Animator>();
	}
	#endregion
	
	
	#region SWITCH
	public void Activate () {
		if (anim != null) anim.SetBool("Green", true);
	}
	
	public void Deactivate () {
		if (anim != null) anim.SetBool("Green", false);
	}
	#endregion
}
