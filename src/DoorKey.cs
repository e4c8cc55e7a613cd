/*
 * Using the key marks it collected, shrinks it to nothing with iTween, broadcasts its targetLock
 * through the static KeyCollect event and plays a random pickup clip. Every enabled key also
 * listens to KeyCollect. Any key whose targetLock differs from the one just collected is put back,
 * growing into view again with its renderer and collider restored. Door listens to the same event,
 * so the most recently collected key is the one a door compares against.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class DoorKey : MonoBehaviour, ISwitch {

  public Door.Lock targetLock;
  public AudioClip[] keyCollectSound;

  private bool isCollected;
  private AudioSource source;

  public static event Action<Door.Lock> KeyCollect;

  private void Awake() {
    if (keyCollectSound.Length == 0) {
      Debug.Log("No key collect sound sound found on " + name);
    }

    source = gameObject.GetComponent<AudioSource>();

    if (source == null) {
      Debug.Log("No audio source sound found on " + name);
    }
  }

  public void Use(Actor actor) {
    if (isCollected) {
      return;
    }

    // Set before the tween and the broadcast, so any later use of this key returns at the guard
    // above.
    isCollected = true;

    iTween.ScaleTo(gameObject,
                   iTween.Hash("x", 0f,
                               "y", 0f,
                               "time", 0.2f,
                               "easetype", "easeInBack",
                               "oncomplete", "DisableKey"));

    Action<Door.Lock> handler = KeyCollect;
    if (handler != null) { handler(targetLock); }

    if (source != null                   &&
        keyCollectSound != null          &&
        source != null                   &&
        keyCollectSound.Length > 0       &&
        !source.isPlaying)
    {
      int rnd = UnityEngine.Random.Range(0, keyCollectSound.Length);
      source.PlayOneShot(keyCollectSound[rnd]);
    }
  }

  /// <summary>
  /// Does nothing for a key that was never taken. The renderer and collider are re-enabled before
  /// the tween, so the key is visible and usable while it scales from 1.5 back to a scale of 1,
  /// which DisableKey restored.
  /// </summary>
  private void PutBack() {
    if (!isCollected) {
      return;
    }

    isCollected = false;

    transform.renderer.enabled = true;
    collider2D.enabled = true;

    iTween.ScaleFrom(gameObject,
                     iTween.Hash("x", 1.5f,
                                 "y", 1.5f,
                                 "time", 0.3f,
                                 "easetype", "easeOutElastic",
                                 "onstart", "ShowKey"));
  }

  private void OnEnable() {
      KeyCollect += HandleKeyCollect;
  }

  private void OnDisable() {
      KeyCollect -= HandleKeyCollect;
  }

  private void HandleKeyCollect(Door.Lock target) {
    if (target != targetLock) {
      PutBack();
    }
  }

  private void ShowKey() {
    iTween.FadeTo (gameObject,
                   iTween.Hash("alpha",1f,
                               "time", 0.2f));
  }

  /// <summary>
  /// iTween calls this by name when the shrink completes. Resetting the scale to 1 here gives
  /// PutBack's ScaleFrom its end size.
  /// </summary>
  private void DisableKey() {
    transform.renderer.enabled = false;
    collider2D.enabled = false;
    transform.localScale = new Vector2(1f, 1f);
  }

  private void OnDestroy() {
    if (source != null) {
      source.Stop();
      source.clip = null;
      Destroy(source);
    }
  }
}
