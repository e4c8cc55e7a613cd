using UnityEngine;

/// <summary>
/// The target of a SimpleTrigger, told of its trigger's enters and exits.
/// </summary>
public interface ITriggerTarget
{
    void OnRemoteTriggerEnter2D(Collider2D other);
    void OnRemoteTriggerExit2D(Collider2D other);
}
