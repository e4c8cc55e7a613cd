/*
 * Announces a collected key through a static event shared by all instances whenever actors enter;
 * subscribers receive the key's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectKeyOnEnter : AbstractOnEnterListener
{
	public static event Action<string> KeyCollect;
	
	[Tooltip("Optional key name. If not set, the game object name will be used.")]
	public string keyName;
	
	
	#region MONO
	private void Awake () {
		actionDelegate += CollectKey;
	}
	#endregion
	
	
	#region KEY
	private void CollectKey (List<Actor> actors, int numActorsInTrigger) {
		if (KeyCollect != null) {
			// An empty keyName falls back to the GameObject's name.
			KeyCollect(keyName == string.Empty ? name : keyName);
		}
	}
	#endregion
}
