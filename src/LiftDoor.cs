/*
 * Slides one lift door sideways between a closed and an open x position. Open and Close record the
 * new status at once, then either snap into place or tween for 1.8 seconds. While a tween runs,
 * further requests are dropped. Only the left door plays sounds and raises Opened or Closed, so
 * each pair reports once, tagged with the floor its LiftController assigned.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class LiftDoor : MonoBehaviour {

  public enum Position {
    Left,
    Right
  }

  public enum Status {
    Closed,
    Open
  }

  public Position doorPosition;
  private Status _status;
  public Status status { get{ return _status;} }

  [HideInInspector]
  public Lift.Floor floor;
  private float posClosed;
  private float posOpen;
  private bool isTweening;

  [Header("Only set these properties for left doors")]
  public AudioClip openClip;
  public AudioClip closeClip;

  private AudioSource source;

  public static event Action<Lift.Floor> Opened;
  public static event Action<Lift.Floor> Closed;

  private void Awake() {
    // The open position lies 95% of the sprite width outward. For a 2-unit-wide door at x = 10,
    // the left door opens to 8.1 and the right door to 11.9.
    posOpen = posClosed = transform.position.x;
    float offset = renderer.bounds.size.x * 0.95f;
    posOpen += doorPosition == Position.Left ? -offset : offset;

    source = gameObject.GetComponent<AudioSource>();

    if (doorPosition == Position.Left) {
      if (source == null) {
        Debug.LogWarning("No audio source found on " + name);
      }

      if (openClip == null) {
        Debug.LogWarning("No openClip found on " + name);
      }

      if (closeClip == null) {
        Debug.LogWarning("No closeClip found on " + name);
      }
    }
  }

  public void Open(bool instantly = false) {
    // status is updated as soon as a tween starts, and isTweening stays set until it ends, so a
    // close requested mid-opening is ignored rather than reversing the door.
    if (status != Status.Open && !isTweening) {
      _status = Status.Open;

      // Snapping skips the sound, the tween and the Opened event.
      if (instantly) {
        transform.position = new Vector3(posOpen, transform.position.y, transform.position.z);
      } else {
        PlayDoorSound(openClip);
        isTweening = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", posOpen,
          "time", 1.8f,
          "easeType","linear",
          "oncomplete", "OnOpened"));
      }
    }
  }

  public void Close(bool instantly = false) {
    if (status != Status.Closed && !isTweening) {
      _status = Status.Closed;

      if (instantly) {
        transform.position = new Vector3(posClosed, transform.position.y, transform.position.z);
      } else {
        PlayDoorSound(closeClip);

        isTweening = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", posClosed,
            "time", 1.8f,
          "easeType","linear",
          "oncomplete", "OnClosed"));
      }
    }
  }

  private void OnOpened() {
    isTweening = false;

    if (doorPosition == Position.Left) {
      Action<Lift.Floor> handler = Opened;
      if (handler != null) { handler(floor); }
    }
  }

  private void OnClosed() {
    isTweening = false;
    if (doorPosition == Position.Left) {
      Action<Lift.Floor> handler = Closed;
      if (handler != null) { handler(floor); }
    }
  }

  private void PlayDoorSound(AudioClip doorSound) {
    if (doorPosition == Position.Left && source != null && doorSound != null) {
      source.PlayOneShot(doorSound);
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
