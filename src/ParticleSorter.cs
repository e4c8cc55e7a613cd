/*
 * Applies layer and order to this particle system's renderer on Start, and again every frame while
 * calibrate is set. ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSorter : MonoBehaviour 
{
	#region public properties
	[Space (8)]
	public bool calibrate;
	public int layer = 5;
	public int order = 1;
	#endregion

	#region unity callbacks

	void Start()
	{
		SetSorting ();
	}

	void Update () 
	{
		if (calibrate)
			SetSorting();
	}
	#endregion

	#region helper methods
	void SetSorting()
	{
		particleSystem.renderer.sortingLayerID = layer;
		particleSystem.renderer.sortingOrder = order;
	}
	#endregion
}
