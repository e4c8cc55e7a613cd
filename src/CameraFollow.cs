/*
 * Makes the camera follow a target transform each frame, clamped so the view stays inside the area
 * marked by two delimiter objects. When an actor change, platform ready, platform arrived or gate
 * unlocked event arrives, StartCameraTween retargets the camera and, for moves of one unit or more
 * from an existing target, tweens it there with iTween while following is paused. OnCameraMoveEnd
 * then resumes following and raises CameraTargetChangeEnd. Platform and gate handlers save the
 * previous target so the platform-arrived handler can return to it.
 */
using UnityEngine;
using System;

public class CameraFollow : MonoBehaviour
{
   /// <summary>
   /// Begin is raised only when a tween starts; End is raised whenever following resumes, including
   /// after an instant jump.
   /// </summary>
   public static event Action CameraTargetChangeBegin;
   public static event Action CameraTargetChangeEnd;

   // delimiter objects are attached to camera itself and their purpose is to determine how far camera can go in left, right, up, down direction
   public GameObject delimiterBottomLeft;      
   public GameObject delimiterTopRight;

   // default values if delimiter objects are not set
   private float CameraMinX = -999f;
   private float CameraMaxX = 999f;
   private float CameraMinY = -999f;
   private float CameraMaxY = 999f;

   GameObject target;
   Transform targetPos;
   /// <summary>
   /// Tween time is distance / 14 seconds, capped at 1 second: a distance of 7 takes 0.5s, a
   /// distance of 20 takes 1s.
   /// </summary>
   float timeDivider = 14f; // bigger divider ==> camera align faster to target position, smaller divider ==> camera align slower to target position

   void Start()
   {
       // initial cam position and delimiters
       float halfwidth = camera.orthographicSize * camera.aspect;
       float halfheight = camera.orthographicSize;

       if (delimiterBottomLeft != null) 
       {
           CameraMinX = delimiterBottomLeft.transform.position.x + halfwidth; 
           CameraMinY = delimiterBottomLeft.transform.position.y + halfheight;
           Destroy(delimiterBottomLeft);
       }
       if (delimiterTopRight != null) 
       {
           CameraMaxX = delimiterTopRight.transform.position.x - halfwidth; 
           CameraMaxY = delimiterTopRight.transform.position.y - halfheight;
           Destroy(delimiterTopRight);
       }

     }

    void Update()
    {
        // follow the 2d target currently
        if (targetPos != null && _isCameraFollowActive)
        {
            transform.position = CalculateNewCameraPosition(new Vector3(targetPos.position.x, targetPos.position.y, transform.position.z));
        }
    }

    /// <summary>
    /// Starts false, so Update does nothing until the first retarget finishes.
    /// </summary>
    private bool _isCameraFollowActive;
    private Transform tempActorTransform;

    private void OnEnable()
    {
        SceneManager.ActorChanged += HandleActorChanged;
        PlatformController.PlatformReady += HandlePlateformReady;
        PlatformController.PlatformArrived += HandlePlateformArrived;
        GateLifter.GateUnlocked += HandleGateUnlocked;
    }

    private void OnDisable()
    {
        SceneManager.ActorChanged -= HandleActorChanged;
        PlatformController.PlatformReady -= HandlePlateformReady;
        PlatformController.PlatformArrived -= HandlePlateformArrived;
        GateLifter.GateUnlocked -= HandleGateUnlocked;
    }

    private void HandleActorChanged(Actor actor )
    {
        StartCameraTween(actor.CameraAnchor);
    }

    private void OnCameraMoveEnd()
    {
        _isCameraFollowActive = true;
        Action handler = CameraTargetChangeEnd;
        if (handler != null) handler();
    }

    private Vector3 CalculateNewCameraPosition(Vector3 newPosition)
    {
        float resultPosX = Mathf.Clamp(newPosition.x, CameraMinX, CameraMaxX);
        // The target is placed a third of the orthographic size below the view centre; the clamp
        // is applied after this offset.
        float resultPosY = Mathf.Clamp(newPosition.y + camera.orthographicSize / 3, CameraMinY, CameraMaxY);
        return new Vector3(resultPosX, resultPosY, newPosition.z);
    }

    void HandlePlateformReady(Transform pivot)
    {
        tempActorTransform = targetPos;
        StartCameraTween(pivot);
    }

    void HandlePlateformArrived()
    {
        StartCameraTween(tempActorTransform);
    }

    void HandleGateUnlocked(Transform pivot)
    {
        tempActorTransform = targetPos;
        StartCameraTween(pivot);
    }

    private void StartCameraTween(Transform pivot)
    {

        // While any tween runs on the camera, new retarget requests are dropped.
        if (iTween.Count(gameObject) > 0) return;
        bool changeTarget = targetPos != null;
        targetPos = pivot;
        Vector3 resultPos = CalculateNewCameraPosition(targetPos.position);
        resultPos = new Vector3(resultPos.x, resultPos.y, transform.position.z);
        float resultMagnitude = (resultPos - transform.position).magnitude;

        // Without a previous target, or when the move is under one unit, the camera snaps instead
        // of tweening.
        changeTarget = resultMagnitude < 1f ? false : changeTarget;

        if (changeTarget)
        {
            Action handler = CameraTargetChangeBegin;
            if (handler != null) handler();

            _isCameraFollowActive = false;
            //tween it so that camera does not jump all at once.
            float resultTime = resultMagnitude < timeDivider ? resultMagnitude / timeDivider : 1.0f;

            iTween.MoveTo(gameObject, iTween.Hash(
                "position", resultPos,
                "time", resultTime,
                "easetype", iTween.EaseType.easeInOutSine,
                "oncomplete", "OnCameraMoveEnd"
                )
            );
        }
        else
        {
            //no need to tween, because camera is already in position
            gameObject.transform.position = resultPos;
            OnCameraMoveEnd();
        }
    }

}
