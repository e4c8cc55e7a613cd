/*
 * Plays one-shot UI sounds on the object's required AudioSource. A clip that is not assigned is
 * skipped silently. PlayOneShot lets quick clicks overlap instead of cutting each other off.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class UISoundManager : MonoBehaviour {

	public AudioClip actorChangeClip;
	public AudioClip conversationClip;
	public AudioClip buttonClick;

	private AudioSource source;

	void Awake() {
		// The source is cached in Awake so it is ready before other scripts call in from Start.
		source = GetComponent<AudioSource>();
	}

	//
	// Conversation
	//
	public void PlayConversationSound() {
		if (source != null && conversationClip != null) {
			source.PlayOneShot(conversationClip);
		}
	}

	//
	// Actor Change
	//

	public void PlayActorChangeSound() {
		if (source != null && actorChangeClip != null) {
			source.PlayOneShot(actorChangeClip);
		}
	}

	//
	// Button
	// 

	public void PlayButtonSound() {
		if (source != null && buttonClick != null) {
			source.PlayOneShot(buttonClick);
		}
	}

}
