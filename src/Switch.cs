/*
 * A two-state switch that informs its listed ISwitchListener components whenever its state
 * changes. Assigning CurrentState picks the On or Off behaviour and runs it: listeners are
 * activated or deactivated, then the object is deactivated if disableOnUse is set, and otherwise
 * the Animator's SwitchOn bool follows the state. Use toggles the state, and Start applies
 * initialState.
 */
using UnityEngine;

public class Switch : MonoBehaviour, ISwitch 
{
	#region helper declaration
	protected delegate void SwitchBehaviour();
	#endregion
	
	public enum State
	{
		Off,
		On
	}

	#region public members	
	public State initialState;
	public bool disableOnUse;
	public MonoBehaviour[] listeners;
	#endregion

	#region private members
	protected State currentState;
	protected SwitchBehaviour switchBehaviour;
	protected Animator anim;
	#endregion

	#region properties
	public State CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			// Equal values are ignored, so listeners hear about each change only once.
			if (value != currentState)
			{
				currentState = value;
				SetSwitchBehaviour (value);
				switchBehaviour ();
			}
		}
	}	
	#endregion
	
	#region unity callbacks
	protected virtual void Awake()
	{
		anim = gameObject.GetComponent <Animator>();
	}

	protected virtual void Start()
	{
		// currentState starts as Off, so an initialState of Off changes nothing and no listener is
		// informed at start; On activates them.
		CurrentState = initialState;
	}
	#endregion
	
	#region ISwitch methods
	public virtual void Use(Actor actor)
	{
		CurrentState = (CurrentState == State.Off) ? State.On : State.Off;
	}
	#endregion
	
	#region switch behaviour
	protected virtual void SetSwitchBehaviour(State state)
	{
		if (state == State.On)
		{
			switchBehaviour = new SwitchBehaviour (ExecuteEnabledBehaviour);
		} 
		else 
		{
			switchBehaviour = new SwitchBehaviour (ExecuteDisabledBehaviour);
		}
	}

	protected virtual void ExecuteEnabledBehaviour()
	{
		InformListeners (State.On);
		
		// When the object is disabled on use, the animation is skipped.
		if (!CheckAutoDisable () && anim != null)
			PlayOnAnimation ();
	}
	
	protected virtual void ExecuteDisabledBehaviour()
	{
		InformListeners (State.Off);
		
		if (!CheckAutoDisable () && anim != null)
			PlayOffAnimation ();
	}
	#endregion
	
	#region helper methods
	protected void InformListeners(State state)
	{
		ISwitchListener listener;
		
		foreach (MonoBehaviour element in listeners)
		{
			// Entries that don't implement ISwitchListener are skipped.
			listener = element as ISwitchListener;
			
			if (listener != null)
			{
				if(state == State.On)
				{
					listener.Activate();
				}
				else
				{
					listener.Deactivate();
				}
			}
		}
	}
	
	protected bool CheckAutoDisable()
	{
		if (disableOnUse)
		{
			gameObject.SetActive (false);
		}
		return disableOnUse;
	}
	
	protected void PlayOnAnimation()
	{
		anim.SetBool ("SwitchOn", true);
	}
	
	protected void PlayOffAnimation()
	{
		anim.SetBool ("SwitchOn", false);
	}
	
	/// <summary>
	/// Changes the state and the animation without informing listeners or checking disableOnUse.
	/// </summary>
	protected void SetStateSilently(State state)
	{
		currentState = state;
		
		if (state == State.On)
		{
			PlayOnAnimation ();
		}
		else
		{
			PlayOffAnimation ();
		}
	}
    #endregion
}
