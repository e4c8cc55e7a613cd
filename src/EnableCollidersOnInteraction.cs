using UnityEngine;

/// <summary>
/// Enables colliders attached to targets on interaction.
/// 
/// This is used to prevent exiting the level via exit trigger, if there has
/// not been interacted with a certain object.
/// E.g. Open the gate in forest level before collecting bones.
/// </summary>
public class EnableCollidersOnInteraction : MonoBehaviour, IInteraction
{
	#region public properties
	public GameObject[] targets;
	#endregion

	#region Unity callbacks
	/// <summary>
	/// All target colliders start disabled; Activate only ever enables them.
	/// </summary>
	private void Awake()
	{
		SetCollidersEnabled (false);
	}
	#endregion

	#region IInteraction implementation
	public void Activate(Actor actor)
	{
		SetCollidersEnabled (true);
	}
	#endregion

	#region helper methods
	private void SetCollidersEnabled(bool enabled)
	{
		if (targets.Length > 0)
		{
			Collider2D[] cols;
			
			foreach (GameObject target in targets)
			{
				// The children lookup skips inactive objects, so their colliders stay unchanged.
				cols = target.GetComponentsInChildren <Collider2D>();
				foreach (Collider2D col in cols)
				{
					col.enabled = enabled;
				}
			}
		}
	}
	#endregion
}
