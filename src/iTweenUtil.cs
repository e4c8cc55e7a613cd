/*
 * Destroys the iTween components on a GameObject and its active children, which stops their
 * tweens. A null object is ignored.
 */
using UnityEngine;


public class iTweenUtil : MonoBehaviour {

	public static void StopAllTweens(GameObject go) {
		if (go != null) {
			var tweens = go.GetComponentsInChildren<iTween>();
			foreach (var tween in tweens) {
				Destroy(tween);
			}
		}
	}

}
