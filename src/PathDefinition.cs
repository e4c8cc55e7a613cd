using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathDefinition : MonoBehaviour 
{
	#region public members
	/// <summary>
	/// The path points.
	/// </summary>
	public Transform[] Points;
	#endregion

	/// <summary>
	/// Gets the path enumerator.
	/// </summary>
	/// <returns>The path enumerator.</returns>
	public IEnumerator<Transform> GetPathEnumerator()
	{
		// Yields forever, bouncing between the ends: points 0,1,2 give 0,1,2,1,0,1,… An empty path
		// ends at once; a single point repeats forever.
		if (Points == null || Points.Length < 1)
			yield break;
		
		int direction = 1;
		int index = 0;
		
		while (true)
		{
            if (Points.Length == 1)
            {
                yield return Points[0];
                continue;
            }

            yield return Points[index];
			
			// Direction flips at both ends, so the end points are not repeated.
			if (index <= 0)
				direction = 1;
			else if (index >= Points.Length - 1)
				direction = -1;
			
			index = index + direction;
		}
	}

	#region unity callbacks
	/// <summary>
	/// Called by Unity, draws Gizmos on scene view
	/// </summary>
	public void OnDrawGizmos()
	{
		if (Points == null || Points.Length < 2)
			return;
		
		for (int i = 1; i < Points.Length; i++)
		{
			Gizmos.DrawLine(Points[i - 1].position, Points[i].position);
		}
	}
	#endregion
}
