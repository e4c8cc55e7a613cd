/*
 * Places a map marker above the level element that matches the player's current level, then bobs
 * it up and down. Start measures the marker's height, positions it and only then starts the
 * animation, because the animation target is read from the marker's new position.
 */
using UnityEngine;
using Math = System.Math;

public class Arrow : MonoBehaviour
{
    public GameObject MapArrow;
	public LevelMapElement[] LevelStationScripts;
    float arrowHeight;

    public float AnimationSpeed = 0.7f;
    public float AnimationDistance = 0.2f;


    void Start()
    {
        arrowHeight = MapArrow.renderer.bounds.size.y;

        Positioning();
        Animate();
    }

    void Animate()
    {
        // Moves this GameObject to a point AnimationDistance below MapArrow, taking AnimationSpeed
        // seconds per leg, and ping-pong looping sends it back and forth forever.
        Vector3 target = MapArrow.transform.position - new Vector3(0f, AnimationDistance, 0f);
        iTween.MoveTo(gameObject, iTween.Hash("position", target,
                                                        "time", AnimationSpeed,
                                                        "easetype", iTween.EaseType.easeInOutSine,
                                                        "looptype", iTween.LoopType.pingPong));
    }

    void Positioning()
    {
			float currentLevel = ProgressConverter.ConvertForUse(PlayerProgress.GetCurrentLevel());

			foreach (LevelMapElement levelScript in LevelStationScripts) 
			{
				float entryParcours = levelScript.EntryParcours;

				// Levels are floats, so they count as equal when within 0.01, e.g. 2.1 and
				// 2.1000001.
				if (Math.Abs(currentLevel - entryParcours) < 0.01) 
				{
					Transform arrowPivot = levelScript.transform.FindChild("Arrow Pivot");
					
					// An element without an Arrow Pivot child is passed over; the first matching
					// element that has one wins.
					if (arrowPivot != null)
					{
						Vector3 position = arrowPivot.position;

						MapArrow.transform.position = new Vector3(position.x, position.y + arrowHeight);
						break;
					}
				} 
			}
    }

    private Vector2 CalculatePosition(Renderer spriteRenderer, Vector2 position)
    {
        Vector2 containerScale = new Vector2(0f, spriteRenderer.bounds.size.y);

        Vector2 myHalfSize = new Vector2(0f, MapArrow.renderer.bounds.size.y);
        // Raises the point by half the container height plus half the marker height, e.g.
        // container 2, marker 1, position (3,4) gives (3,5.5).
        Vector2 targetPosition = position + (containerScale / 2) + (myHalfSize / 2);

        return targetPosition;
    }

    private Vector2 CalculatePosition(Collider2D levelCollider, Vector2 position)
    {
        Vector2 containerScale = new Vector2(0f, levelCollider.bounds.size.y);

        Vector2 myHalfSize = new Vector2(0f, MapArrow.renderer.bounds.size.y);
        Vector2 targetPosition = position + (containerScale / 2) + (myHalfSize / 2);

        return targetPosition;
    }
}
