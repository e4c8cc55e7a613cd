/*
 * Walks a character sideways to a target x position with a looping sound, then sits it down and
 * starts a conversation. Start begins the walk through iTween, which calls HandleWalkComplete when
 * the move ends. With no target the character stays at its x for walkTime and still completes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
public class TofuAnimator : MonoBehaviour
{

    public Transform targetPosition;
	public Conversation startConversation;
    public AudioClip clip;
    Animator anim;
	AudioSource source;
	public float walkTime = 2f;

    void Awake()
    {
        if (targetPosition == null)
        {
            Debug.Log("No target position found on " + name);
        }

		if (startConversation == null)
		{
			Debug.LogWarning("No start conversation found on " + name);
		}

		if (clip == null)
		{
			Debug.Log("No audio clip found on " + name);
		}

		anim = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
	}

    void Start()
    {
        anim.SetBool("Sitting", false);
        anim.SetBool("Walking", true);

        // The oncomplete string must match the method name HandleWalkComplete, because iTween
        // invokes it by name.
        iTween.MoveTo(gameObject, iTween.Hash(
            "x",targetPosition != null ? targetPosition.position.x : transform.position.x,
            "time", walkTime,
            "easetype","linear",
            "oncomplete","HandleWalkComplete"));

        if (source != null && clip != null)
        {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }

    }

    void HandleWalkComplete()
    {
        anim.SetBool("Walking", false);
        anim.SetBool("Sitting", true);

        if (source != null) { source.Stop(); }
		if (startConversation != null)
		{
            startConversation.PlayConversation(Actor.Name.None);
		}
	}

    void OnDestroy() 
    {
        // Stops the sound and also removes the AudioSource component itself.
        if (source != null)
        {
            source.Stop();
            source.clip = null;
            Destroy(source);
        }
    }

}
