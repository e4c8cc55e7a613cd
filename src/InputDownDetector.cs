/*
 * Each frame, a new mouse click or a newly begun first touch is turned into a world point, and the
 * collider there is handed to the target. Awake checks once that the inspector's target implements
 * IInputDownBehaviour.
 */
using UnityEngine;

/// <summary>
/// Hands the 2D collider under a pointer that goes down, by mouse or touch, to its target.
/// </summary>
public class InputDownDetector : MonoBehaviour
{
    [Tooltip("Must implement the IInputDownBehaviour interface.")]
    public MonoBehaviour target;

    private IInputDownBehaviour _target;

    void Awake()
    {
        _target = target as IInputDownBehaviour;
        if (_target == null)
        {
            Debug.LogError("No IInputDownBehaviour set in InputDownDetector on " + name);
        }
    }

    void Update()
    {
        // The mouse wins; touch counts only when there is no click that frame.
        if (Input.GetMouseButtonDown(0))
        {
            HandleInputDown(Input.mousePosition);
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            HandleInputDown(Input.GetTouch(0).position);
        }
    }

    private void HandleInputDown(Vector3 screenPosition)
    {
        // OverlapPoint gives a single collider, or null where there is none. A missing target
        // silently ignores the input.
        Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(screenPosition));
        if (hit != null && _target != null)
        {
            _target.HandleInputDown(hit);
        }
    }
}
