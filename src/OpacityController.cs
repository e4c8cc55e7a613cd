/*
 * Sets the alpha of this object's SpriteRenderer to opacity once in Awake; for example, 0.5 makes
 * the sprite half transparent.
 */
using UnityEngine;

public class OpacityController : MonoBehaviour 
{
	#region public members
	public float opacity;
	#endregion

	#region Unity callbacks
	private void Awake()
	{
		SpriteRenderer render = gameObject.GetComponent<SpriteRenderer>();
		if (render != null)
		{
			Color newcol = render.color;
			newcol.a = opacity;
			render.color = newcol;
		}
	}
	#endregion
}
