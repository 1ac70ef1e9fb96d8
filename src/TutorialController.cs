/*
 * Hides the child named "Tutorial" once the "tutorial" pref is 1; otherwise it moves this object
 * left by distance.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

	public float distance = 10.0f;

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("tutorial") == 1) {
			gameObject.transform.Find ("Tutorial").gameObject.SetActive (false);
		} else {
			gameObject.transform.position -= new Vector3(distance, 0, 0);
		}
	}
}
