/*
 * Forwards each use to every listed component that implements IInteraction, passing the acting
 * Actor along.
 */
using UnityEngine;

/// <summary>
/// A generic interaction component.
/// Allows to attach multiple listeners triggered via interaction.
/// </summary>
public class GenericInteraction : MonoBehaviour, ISwitch 
{
	#region helper declaration
	protected delegate void InteractionDelegate(Actor actor);
	#endregion

	#region private members
	public MonoBehaviour[] listeners;
	protected InteractionDelegate interactionDelegate;
	#endregion

	#region unity callbacks
	protected virtual void Awake()
	{
		// With no listeners the delegate stays null and Use does nothing.
		if (listeners.Length <= 0)
		{
			Debug.LogError ("No listeners attached to SimpleInteraction on " + name + "!");
		} 
		else 
		{
			// The IInteraction listeners are combined into one multicast delegate in array order;
			// other components in the list are skipped without notice.
			foreach (MonoBehaviour listener in listeners) 
			{
				if (listener is IInteraction) 
				{
					IInteraction interactionListener = (IInteraction)listener;
					interactionDelegate += interactionListener.Activate;
				}
			}
		}
	}
	#endregion
	
	#region ISwitch methods
	public virtual void Use(Actor actor)
	{
		CallInteractionDelegate (actor);
	}
	#endregion

	#region helper methods
	protected virtual void CallInteractionDelegate(Actor actor)
	{
		if (interactionDelegate != null) 
		{
			interactionDelegate(actor);
		}
	}
	#endregion
}
