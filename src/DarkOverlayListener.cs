/*
 * Shows this object while the switch is off and hides it while on.
 */
using UnityEngine;

public class DarkOverlayListener : MonoBehaviour, ISwitchListener {

  #region ISwitchListener implementation

  public void Activate() {
    gameObject.SetActive(false);
  }

  public void Deactivate() {
    gameObject.SetActive(true);
  }

  #endregion
}
