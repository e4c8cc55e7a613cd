using UnityEngine;

/// <summary>
/// Hides targets when this interaction is executed.
/// Allows multiple targets.
/// </summary>
public class HideOnInteraction : AbstractHide, IInteraction
{
	#region implementation of IInteraction
	/// <summary>
	/// Hides regardless of which actor interacted.
	/// </summary>
	public void Activate(Actor actor)
	{
		Hide ();
	}
	#endregion
}
