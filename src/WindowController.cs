/*
 * Window that swings to 256° over 0.2 s and plays its clip when Collide is called. Its collider is
 * never disabled, so every call repeats the tween and the sound.
 */
using UnityEngine;

public class WindowController : MonoBehaviour, IAlterable
{
    public AudioClip clip;

    private AudioSource source;

    void Awake()
    {
        //Audio
        if (clip == null)
        {
            Debug.Log("No audio clip found on " + name);
        }

        source = GetComponent<AudioSource>();
    }



    public void Collide(GameObject other)
    {

        iTween.RotateTo(this.gameObject, iTween.Hash("z", 256, "time", 0.2f, "easeType", "easeInQuad"));

        //Audio
        if (source != null && clip != null)
        {
            source.PlayOneShot(clip);
        }
    }

    void OnDestroy()
    {
        if (source != null)
        {
        // Stops playback and clears the clip before removing the AudioSource component during
        // teardown.
        source.Stop();
        source.clip = null;
        Destroy(source);
        }
    }
}
