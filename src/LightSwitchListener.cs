/*
 * Mirrors the switch state into the Animator's SwitchOn bool: true on Activate, false on
 * Deactivate.
 */
using UnityEngine;

public class LightSwitchListener : MonoBehaviour, ISwitchListener {

  private Animator anim;

  private void Awake() {
    anim = gameObject.GetComponent<Animator>();
  }

  #region ISwitchListener implementation

  public void Activate() {
    anim.SetBool("SwitchOn", true);
  }

  public void Deactivate() {
    anim.SetBool("SwitchOn", false);
  }

  #endregion
}
