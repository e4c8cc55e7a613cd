using UnityEngine;

public class PlayVideoScene : MonoBehaviour {

	public string LevelToLoad = "World";
	public string VideoFilePhone5 = "iphone5_def.mov";

	void Start () {
		Debug.Log("Play video");
		string vf = ChooseAndPlayVideoFile ();
		Handheld.PlayFullScreenMovie(vf, Color.black, FullScreenMovieControlMode.CancelOnInput);
		Application.LoadLevel(LevelToLoad);
	}

	private string ChooseAndPlayVideoFile()
	{
		string vf;
		vf = VideoFilePhone5;
		return vf;
	}
}
