/*
 * On interaction, sets the Animator's Open bool and disables the collider.
 */
using UnityEngine;

[RequireComponent(typeof(Animator), typeof(Collider2D))]
public class JanitorDoorOpener : MonoBehaviour, IInteraction {

  private Animator anim;

  private void Awake() {
    anim = gameObject.GetComponent<Animator>();
  }

  public void Activate(Actor actor) {
    anim.SetBool("Open", true);
    gameObject.collider2D.enabled = false;
  }
}
