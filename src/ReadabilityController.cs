/*
 * Swaps a sprite between an unreadable image and a language-specific readable one, depending on
 * whether the actor reported by SceneManager.ActorChanged can read. The unreadable sprite is
 * loaded in Awake and shown at once. The readable one is loaded from Resources the first time it
 * is needed, and both are unloaded on destroy.
 */
using UnityEngine;

public class ReadabilityController : MonoBehaviour 
{
	public enum State
	{
		Obfuscated,
		Readable
	}

	public Localization localization;

	public string spriteReadableGerman = "school-german";
	public string spriteReadableFrench = "school-french";
	public string spriteReadableEnglish = "school-english";
	public string spriteObfuscated = "school-obfuscated";

	/// <summary>
	/// Starts at the first enum value, which matches the sprite Awake shows, so assigning that
	/// state first does nothing.
	/// </summary>
	protected State currentState;
	private SpriteRenderer spriteRenderer;
	private Sprite readable;
	private Sprite obfuscated;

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
					case State.Readable:
						// The language is read only on this first load; later switches reuse the
						// cached sprite.
						if(readable == null)
						{
							if (localization.ActiveLanguage == "French")
							{
								readable = Resources.Load<Sprite>(spriteReadableFrench);
							}
							else if (localization.ActiveLanguage == "English")
							{
								readable = Resources.Load<Sprite>(spriteReadableEnglish);
							}
							else
							{
								// Any language other than French or English falls back to the
								// German sprite.
								readable = Resources.Load<Sprite>(spriteReadableGerman);
							}
						}
					
						spriteRenderer.sprite = readable;
						break;
					case State.Obfuscated:
						spriteRenderer.sprite = obfuscated;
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
		if (localization == null)
			Debug.LogError ("Localization component not set in ReadabilityController on " + name);

		spriteRenderer = gameObject.GetComponent <SpriteRenderer>();
		obfuscated = Resources.Load<Sprite>(spriteObfuscated);
		spriteRenderer.sprite = obfuscated;
	}

	private void OnEnable()
	{
		SceneManager.ActorChanged += HandleActorChanged;
	}

	private void OnDisable()
	{
		SceneManager.ActorChanged -= HandleActorChanged;
	}

	private void HandleActorChanged(Actor actor)
	{
		CurrentState = actor.canRead ? State.Readable : State.Obfuscated;
	}

	private void OnDestroy()
	{
		spriteRenderer.sprite = null;
		if (readable != null)
		{
			Resources.UnloadAsset(readable);
			readable = null;
		}
		if (obfuscated != null)
		{
			Resources.UnloadAsset(obfuscated);
			obfuscated = null;
		}
	}
	#endregion
}
