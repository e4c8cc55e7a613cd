using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves its object along a path, from StartMovement to StopMovement.
/// </summary>
public class FollowPath : MonoBehaviour
{
    public PathDefinition path;
    public float speed = 5f;

    /// <summary>
    /// How close the object must come to a point before it heads for the next.
    /// </summary>
    public float maxDistanceToGoal = 0.05f;

    private IEnumerator<Transform> currentPoint;
    private bool moving;

    /// <summary>
    /// Starts at the first point of the path.
    /// </summary>
    public void StartMovement()
    {
        currentPoint = path.GetPathEnumerator();
        if (!currentPoint.MoveNext())
        {
            return;
        }

        transform.position = currentPoint.Current.position;
        moving = true;
    }

    public void StopMovement()
    {
        moving = false;
    }

    void Update()
    {
        if (!moving)
        {
            return;
        }

        Vector3 goal = currentPoint.Current.position;
        Vector3 toGoal = goal - transform.position;
        float step = speed * Time.deltaTime;

        transform.position = toGoal.magnitude <= step ? goal : transform.position + toGoal / toGoal.magnitude * step;

        if ((goal - transform.position).magnitude < maxDistanceToGoal)
        {
            currentPoint.MoveNext();
        }
    }
}
