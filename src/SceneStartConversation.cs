using UnityEngine;

/// <summary>
/// A conversation starts on scene start.
/// </summary>
public class SceneStartConversation : AbstractConversation
{
	/// <summary>
	/// Start runs after scene objects' OnEnable, so the panel has already subscribed.
	/// </summary>
	protected void Start()
	{
		PlayConversation ();
	}
}
