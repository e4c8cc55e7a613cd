/*
 * Shows the overlay with a pulsing alpha only while the current actor can hear like a bat, and
 * hides it otherwise. SceneManager.ActorChanged sets CurrentState, whose setter enables or
 * disables the renderer and starts or stops the looping fade. As a switch listener, Activate
 * deactivates the whole object. That also unsubscribes it from ActorChanged until Deactivate turns
 * it back on.
 */
using UnityEngine;

/// <summary>
/// Classes that manage the darker light switch overlays when the main character is in light switch mode.
/// </summary>
public class LightSwitchOverlay : MonoBehaviour, ISwitchListener
{
	public enum State {
		Invisible,
		Visible
	}
	
	protected State currentState;
	
	public State CurrentState {
		get {
			return currentState;
		}
		// Acts only on a change, so repeated ActorChanged calls for the same kind of actor do not
		// restart the fade. The default state, Invisible, matches the renderer Awake disables.
		set {
			if (value != currentState) {
				switch (value) {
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
	
	void Awake () {
		renderer.enabled = false;
	}
	
	/// <summary>
	/// Ping-pongs between alpha 0.4 and the current alpha, 0.7 seconds per leg, until StopAllTweens
	/// ends it.
	/// </summary>
	private void StartFading() {
		iTween.FadeFrom(gameObject,
		                iTween.Hash("alpha",0.4f,
		             		"amount", 1f,
		                  	"time", 0.7f,
		                    "easetype", "easeInOutQuad",
		                    "loopType", "pingpong",
		                    "name", "FadeLightSwitchOverlay"));
	}
	
	#region GameManager Interactions
	
	private void OnEnable() {
		SceneManager.ActorChanged += HandleActorChanged;
	}
	
	private void OnDisable() {
		SceneManager.ActorChanged -= HandleActorChanged;
	}
	
	private void HandleActorChanged(Actor actor) {
		CurrentState = actor.canHearLikeABat ? State.Visible : State.Invisible;
	}
	
	#endregion
	
	private void SetVisibility (bool visibility) {
		gameObject.renderer.enabled = visibility;
		
		if (!visibility) {
			iTweenUtil.StopAllTweens(gameObject);
		} else {
			StartFading();
		}
	}
	
	#region ISwitchListener implementation
	
	public void Activate() {
		gameObject.SetActive(false);
	}
	
	public void Deactivate() {
		gameObject.SetActive(true);
	}
	
	#endregion
}
