using UnityEngine;

/*
 * Shows the game object it is assigned to OR shows target game objects.
 */ 
public class AbstractShow : MonoBehaviour {

    [Tooltip("If no targets are set, this behaviour deactivates the game object it is attached to.")]
    public GameObject[] targets;

    /// <summary>
    /// With targets set, only they are activated. An empty array activates this object itself.
    /// </summary>
    protected virtual void Show()
    {
        if (targets.Length > 0)
        {
            foreach (GameObject target in targets)
            {
                target.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
