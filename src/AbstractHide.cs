using UnityEngine;

/*
 * Hides the game object it is assigned to OR hides the targets.
 */
public abstract class AbstractHide : MonoBehaviour {

    [Tooltip("If no targets are set, this behaviour deactivates the game object it is attached to.")]
    public GameObject[] targets;


    /// <summary>
    /// With targets set, only they are deactivated and never this object itself. An empty array
    /// deactivates this object.
    /// </summary>
    protected virtual void Hide()
    {
        if (targets.Length > 0)
        {
            foreach (GameObject target in targets)
            {
                target.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
