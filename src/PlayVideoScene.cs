/*
 * Plays one full-screen video on a handheld device, which input can cancel, then loads
 * LevelToLoad. ChooseVideoFile returns VideoFilePhone5.
 */
using UnityEngine;

public class PlayVideoScene : MonoBehaviour {

	public string LevelToLoad = "World";
	public string VideoFilePhone5 = "iphone5_def.mov";

	void Start () {
		Debug.Log("Play video");
		string vf = ChooseVideoFile ();
		Handheld.PlayFullScreenMovie(vf, Color.black, FullScreenMovieControlMode.CancelOnInput);
		Application.LoadLevel(LevelToLoad);
	}

	private string ChooseVideoFile()
	{
		return VideoFilePhone5;
	}
}
