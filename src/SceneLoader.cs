/*
 * Loads scenes behind a camera fade. A request starts at once, or, when the requested delay is
 * longer than waitSeconds, waits out the difference first. StartLoadAnimation begins the
 * asynchronous load, holds back scene activation, fades the camera and releases activation after
 * waitSeconds, so the fade runs before the new scene appears.
 */
using System.Collections;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    private const string MENU = "Menu";
    private const string INTROVIDEO = "Intro";
    private const string MAP = "Levelmap";
    private const string CREDITS = "Credits";
    public bool fadeInOnStart;

    private AsyncOperation operation;

    public float waitSeconds = 2f;
    public float fadeTime = 1.2f;

    void Start()
    {
        // Creates the fade overlay that later CameraFadeFrom and CameraFadeTo calls animate.
        iTween.CameraFadeAdd();

        if (fadeInOnStart)
        {
            iTween.CameraFadeFrom(iTween.Hash("alpha", 0f, "amount", 1f, "time", fadeTime));    
        }
    }

    public void LoadMainMenu()
    {
        LoadLevel(MENU, 0f);
    }

    public void LoadIntroVideo() {
        LoadLevel(INTROVIDEO, 0f);
    }

    public void LoadMap()
    { 
        LoadLevel(MAP, 0f);
    }

    public void LoadCredits() {
        LoadLevel(CREDITS, 0f);
    }

    public void LoadLevel(int index, float delay = 0f)
    {
        print(string.Format("Load new level index {0}", index));

        // Example with waitSeconds 2: a delay of 5 waits 3 seconds, then loads with the 2-second
        // fade, so the scene activates about 5 seconds after the call. A delay of 2 or less starts
        // the load at once.
        if (delay > waitSeconds)
        {
            StartCoroutine(DelayLoad(delay - waitSeconds, index));
            return;
        }

        StartLoadAnimation(Application.LoadLevelAsync(index));
    }

    public void LoadLevel(string name, float delay = 0f)
    {
        print(string.Format("Load new level name {0}", name));

        if (delay > waitSeconds)
        {
            StartCoroutine(DelayLoad(delay - waitSeconds, name));
            return;
        }

        StartLoadAnimation(Application.LoadLevelAsync(name));
    }

    public void StartCameraFade(float fadeTime)
    {
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", fadeTime));
    }

    private IEnumerator DelayLoad(float delay, int index)
    {
        yield return new WaitForSeconds(delay);
        LoadLevel(index);
    }

    private IEnumerator DelayLoad(float delay, string name)
    {
        yield return new WaitForSeconds(delay);
        LoadLevel(name);
    }

    private void StartLoadAnimation(AsyncOperation operation)
    {
        this.operation = operation;

        // if we've set a wait time, we render an animation first and then trigger the scene_manager ourselves
        StartCoroutine(Load());

        // StartCoroutine runs Load up to its first yield, so activation is already held back
        // before the timer starts.
        if (waitSeconds > 0f)
        {
            StartCameraFade(fadeTime);
            StartCoroutine(Timer(waitSeconds));
        }
    }

    private IEnumerator Load()
    {
        if (waitSeconds > 0f)
        {
            Debug.Log("wait time set. stop scene from auto load");
            operation.allowSceneActivation = false;
        }

        yield return operation;
    }

    private IEnumerator Timer(float secs)
    {
        Debug.Log("Starting timer with " + secs + " seconds.");
        yield return new WaitForSeconds(secs);

        // activate the next scene after timer is finished
        Debug.Log("Timer complete. Activate scene");
        
        // Lets the held scene activate. With waitSeconds at zero this timer is not started, and
        // the load activates on its own.
        operation.allowSceneActivation = true;
    }

    protected void OnDestroy()
    {
        operation = null;
    }
}
