/*
 * On interaction, raises the sprite's sorting order to 4, sets the Animator's Open bool and
 * disables the collider.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D), typeof(Animator), typeof(SpriteRenderer))]
public class DoorOpener : MonoBehaviour, IInteraction {

  private Animator anim;

  private void Awake() {
    anim = GetComponent<Animator>();
  }

  public void Activate(Actor actor) {
    transform.renderer.sortingOrder = 4;
    anim.SetBool("Open", true);
    gameObject.collider2D.enabled = false;
  }
}
