/*
 * Turns a press into a SendLift request and keeps every button locked while the lift is busy. The
 * target floor is computed from LiftCabin's static currentFloor, and a press that would not change
 * floors does nothing. Every enabled button hears SendLift, becomes occupied and plays its click,
 * but lights only if its direction matches the request. LiftController.DoorsOpened clears the
 * light and the lock.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator), typeof(AudioSource))]
public class LiftButton : MonoBehaviour, ISwitch {

  public Lift.Direction direction;
  public AudioClip buttonSound;

  private Animator anim;
  private AudioSource source;
  /// <summary>
  /// True from a send until a controller reports DoorsOpened; presses in the meantime are ignored.
  /// </summary>
  private bool isOccupied;

  public static event Action<Lift.Floor, Lift.Direction> SendLift;

  private void Awake() {
    if (buttonSound == null) {
      Debug.Log("No buttonSound found on " + name);
    }

    anim = gameObject.GetComponent<Animator>();

    if (anim == null) {
      Debug.Log("No animator found on " + name);
    }

    source = gameObject.GetComponent<AudioSource>();

    if (source == null) {
      Debug.LogWarning("No source found on " + name);
    }
  }

  public void Use(Actor actor) {
    if (isOccupied) {
      return;
    }

    Lift.Floor targetFloor = Lift.GetTargetFloor(LiftCabin.currentFloor, direction);
    Debug.Log("Target Floor: " + targetFloor);
    // At the top or bottom floor GetTargetFloor returns the current floor, so the button stays
    // free and nothing is sent.
    if (targetFloor != LiftCabin.currentFloor) {
      isOccupied = true;
      Action<Lift.Floor, Lift.Direction> handler = SendLift;
      if (handler != null) { handler(targetFloor, direction); }
    }
  }

  private void OnEnable() {
    SendLift += HandleSendLift;
    LiftController.DoorsOpened += HandleDoorsOpen;
  }

  private void OnDisable() {
    SendLift -= HandleSendLift;
    LiftController.DoorsOpened -= HandleDoorsOpen;
  }

  /// <summary>
  /// The pressing button also runs this through its own subscription.
  /// </summary>
  private void HandleSendLift(Lift.Floor floor, Lift.Direction dir) {
    isOccupied = true;
    PlayButtonSound();

    if (direction == dir) {
      anim.SetBool("SwitchOn", true);
    }
  }

  private void HandleDoorsOpen() {
    anim.SetBool("SwitchOn", false);
    isOccupied = false;
  }

  private void PlayButtonSound() {
    if (source != null && buttonSound != null) {
      source.PlayOneShot(buttonSound);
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
