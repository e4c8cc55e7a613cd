/*
 * Decides, when an actor uses the door, whether it opens, and announces the outcome through static
 * events. The door holds only the last lock value broadcast by DoorKey.KeyCollect, so collecting a
 * new key replaces the old one. Only Melissa can open it, and only when that held value equals
 * myLock. Otherwise a rattle clip and an optional conversation play. Opening waits 1.5 seconds and
 * hides the door; when a level name is set, it then raises ExitLevel with the level-complete
 * clip's length as the delay.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(AudioSource), typeof(SpriteRenderer))]
public class Door : MonoBehaviour, ISwitch {

  public enum Lock {
    One,
    Two,
    Three,
    Four,
    None
  }

	/// <summary>
	/// Starts at None, meaning no key, and changes only in HandleKeyCollect.
	/// </summary>
	private Lock currentLock = Lock.None;
  public Lock myLock;
  public string levelToLoad;

  public AudioSource LevelCompleteSource;
  public Conversation wrongDoorComment;
  public Conversation noKeyComment;
  public AudioClip openDoorClip;
  public AudioClip[] rattelDoorClip;

  private bool isOpen;
  private AudioSource source;

  public static event Action LockDenied;
  public static event Action LockOpened;
  public static event Action<string, float> ExitLevel;

  private void Awake() {
    source = gameObject.GetComponent<AudioSource>();

    if (source == null) {
      Debug.Log("No audioSource found on " + name);
    }

    if (openDoorClip == null) {
      Debug.Log("No openDoorClip found on " + name);
    }

    if (rattelDoorClip.Length == 0) {
      Debug.Log("No rattelDoorClip found on " + name);
    }

    if (levelToLoad != string.Empty && LevelCompleteSource == null) {
      Debug.LogWarning("No level complete source found on " + name);
    }
  }

  /// <summary>
  /// Ignored once open. LockDenied is the default outcome, so every use that does not open the door
  /// raises it, including uses by other actors. Equality is tested before the None branch, so a
  /// door whose myLock is None opens for Melissa without any key.
  /// </summary>
  public void Use(Actor actor) {
    if (isOpen) {
      return;
    }

    Action OnLockActionPerformed = LockDenied;

    if (actor.actorName == Actor.Name.Melissa) {
      if (currentLock == myLock) {
        Open();
        OnLockActionPerformed = LockOpened;
      } else if (currentLock == Lock.None) {
        NoKeyOnActor(actor);
      } else {
        AccessDenied(actor);
      }
    } else {
      NoKeyOnActor(actor);
    }

    // Raised after Open has started the coroutine, so LockOpened listeners run before the door
    // disappears.
    if (OnLockActionPerformed != null) {
      OnLockActionPerformed();
    }
  }

  private void OnEnable() {
    DoorKey.KeyCollect += HandleKeyCollect;
  }

  private void OnDisable() {
    DoorKey.KeyCollect -= HandleKeyCollect;
  }

  private void HandleKeyCollect(Lock target) {
    currentLock = target;
  }

  private void NoKeyOnActor(Actor actor) {
    PlayAccessDeniedClip();

    if (noKeyComment != null) {
      noKeyComment.PlayConversation(actor.actorName);
    }
  }

  private void AccessDenied(Actor actor) {
    PlayAccessDeniedClip();

    if (wrongDoorComment != null) {
      wrongDoorComment.PlayConversation(actor.actorName);
    }
  }

  private void Open() {
    isOpen = true;
    PlayOpenDoorClip();
    StartCoroutine(WaitForOpenDoor(1.5f));
  }

  private IEnumerator WaitForOpenDoor(float delay) {
    yield return new WaitForSeconds(delay);
    SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
    foreach (SpriteRenderer r in renderers) {
      r.enabled = false;
    }

    // Deactivating the object stops coroutines on it, but this one has no further yield, so the
    // level exit below still runs in the same frame.
    gameObject.SetActive(false);

    if (levelToLoad != string.Empty) {
      if (LevelCompleteSource != null) {
        LevelCompleteSource.PlayOneShot(LevelCompleteSource.clip);
      }

      Action<string, float> handler = ExitLevel;
      // For example, a 3-second clip makes the handler receive 3; with no source or no clip it
      // receives 0.
      float completeDelay = (LevelCompleteSource != null && LevelCompleteSource.clip != null) ? LevelCompleteSource.clip.length : 0f;
      if (handler != null) { handler(levelToLoad, completeDelay); }
    }
  }

  private void PlayAccessDeniedClip() {
    // Skips if a clip is already playing, so rapid uses do not stack rattles. Random.Range with
    // ints excludes the upper bound, so the index stays inside the array.
    if (source != null && !source.isPlaying && rattelDoorClip.Length > 0){
      int rnd = UnityEngine.Random.Range(0, rattelDoorClip.Length);
      source.PlayOneShot(rattelDoorClip[rnd]);
    }
  }

  private void PlayOpenDoorClip() {
    if (source != null && !source.isPlaying && openDoorClip != null) {
      source.PlayOneShot(openDoorClip);
    }
  }

  private void OnDestroy() {
    if (source != null) {
      source.Stop();
      source.clip = null;
      Destroy(source);
    }
  }
}
