/*
 * Forwards its 2D trigger enter and exit callbacks to a target that implements ITriggerTarget, and
 * warns on every Awake that PlayerTrigger should be used instead.
 */
using UnityEngine;

public class SimpleTrigger : MonoBehaviour {
	[Header("OUTDATED SCRIPT! Use PlayerTrigger instead!")]
	public MonoBehaviour target;
	
	private ITriggerTarget _target;
	
	
	#region MONO
	protected void Awake ()
	{
		Debug.LogWarning("OUTDATED SCRIPT SimpleTrigger in " + name + " - Use PlayerTrigger instead!");
		
		// A target without the interface is treated like a missing one: an error is logged and no
		// callbacks are forwarded.
		if (target != null && target is ITriggerTarget)
		{
			_target = (ITriggerTarget)target;
		}
		else
		{
			Debug.LogError("No target set in trigger " + name);
		}
	}
	#endregion
	
	
	#region TRIGGERS
	protected void OnTriggerEnter2D(Collider2D other)
	{
		if (_target != null)
		{
			_target.OnRemoteTriggerEnter2D(other);
		}
	}
	
	protected void OnTriggerExit2D(Collider2D other)
	{
		if (_target != null)
		{
			_target.OnRemoteTriggerExit2D(other);
		}
	}
	#endregion
}
