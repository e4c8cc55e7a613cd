using UnityEngine;

/// <summary>
/// Shows targets when this interaction is executed.
/// 
/// When used in combination with a switch for example, this can be used to
/// show specific items/animations in your level.
/// 
/// This is used to hide the exit door in forest until bones are collected.
/// </summary>
public class ShowOnInteraction : AbstractShow, IInteraction 
{
	#region implementation of IInteraction
	/// <summary>
	/// Shows the targets regardless of which actor interacted.
	/// </summary>
	public void Activate(Actor actor)
	{
		Show ();
	}
	#endregion
}
