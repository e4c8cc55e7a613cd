/*
 * Moves background layers horizontally against the main camera's movement, scaling each layer's
 * shift by its negated z position.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
	#region public properties
	public Transform[] backgrounds;
	public float smoothing = 1f;
	#endregion

	#region private members
	private float[] parallaxScales;
	private Transform cam;
	private Vector3 previousCamPos;
	#endregion

	#region unity callbacks
	void Awake()
	{
		cam = Camera.main.transform;
	}

	void Start ()
	{
		previousCamPos = cam.position;
		parallaxScales = new float[backgrounds.Length];

		for (int i = 0; i < backgrounds.Length; i++)
		{
			// A layer at z 10 gets a scale of -10.
			parallaxScales[i] = backgrounds[i].position.z * -1;
		}
	}

	void FixedUpdate ()
	{
		for (int i = 0; i < backgrounds.Length; i++) {
		
			float parallax = (previousCamPos.x - cam.position.x) * parallaxScales [i];
			float backgroundTargetPosX = backgrounds [i].position.x + parallax;
			Vector3 backgroundTargetPos = new Vector3 (backgroundTargetPosX, backgrounds [i].position.y, backgrounds [i].position.z);
			// Example: the camera moves 0.5 to the right and the layer's scale is -10, so the
			// target is 5 further right. With smoothing 1 and a 0.02 step, the layer moves 0.1
			// toward it.
			backgrounds [i].position = Vector3.Lerp (backgrounds [i].position, backgroundTargetPos, smoothing * Time.deltaTime);
		}

		previousCamPos = cam.position;
	}
	#endregion
}
