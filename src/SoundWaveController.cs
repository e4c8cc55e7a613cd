/*
 * Shows this object's sprite and animation only while the current actor can hear like a bat. It
 * checks again on SceneManager.ActorChanged and BarkingTofu.StartBarking, and both events go to
 * the same handler.
 */
using UnityEngine;

public class SoundWaveController : MonoBehaviour 
{
	public enum State
	{
		Invisible,
		Visible
	}

	/// <summary>
	/// Starts as Invisible, which matches what Awake sets, so a first Invisible assignment is
	/// skipped.
	/// </summary>
	protected State currentState;
	private Animator anim;
	private SpriteRenderer spriteRenderer;

	#region properties
	public State CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			if (value != currentState)
			{
				switch (value)
				{
					case State.Visible:
						SetVisibility (true);
						break;
					case State.Invisible:
						SetVisibility (false);
						break;
				}
				currentState = value;
			}
		}
	}
	#endregion
	
	#region Unity callbacks
	private void Awake()
	{
		anim = gameObject.GetComponent <Animator>();
		spriteRenderer = gameObject.GetComponent <SpriteRenderer>();
		SetVisibility (false);
	}
	
	private void OnEnable()
	{
		SceneManager.ActorChanged += HandleActorChanged;
		BarkingTofu.StartBarking += HandleActorChanged;
	}
	
	private void OnDisable()
	{
		SceneManager.ActorChanged -= HandleActorChanged;
		BarkingTofu.StartBarking -= HandleActorChanged;
	}
	
	private void HandleActorChanged(Actor actor)
	{
		CurrentState = actor.canHearLikeABat ? State.Visible : State.Invisible;
	}
	#endregion				
	
	private void SetVisibility(bool visibility)
	{
		// The Animator is disabled as well, so the animation doesn't run while hidden.
		anim.enabled = visibility;
		spriteRenderer.enabled = visibility;
	}
}
