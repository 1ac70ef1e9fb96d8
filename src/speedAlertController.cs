/*
 * Each time it is enabled, slides the object to its local origin over one second, waits alertTime,
 * slides it to local y -150, then disables it.
 */
using UnityEngine;
using System.Collections;

public class speedAlertController : MonoBehaviour {
	public float alertTime;
	public float alertSpeed = 1.4f;
	

	// Use this for initialization
	void OnEnable () {
		iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "time", 1, "easetype", iTween.EaseType.easeOutSine, "islocal", true));
		StartCoroutine(GoBack());
	}
	

	IEnumerator GoBack()
	{
		yield return new WaitForSeconds(alertTime);

		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, -150f, 0f), "time", 1, "easetype", iTween.EaseType.easeOutSine, "islocal", true));

		yield return new WaitForSeconds(1f);

		// Disabling lets the next SetActive(true) run OnEnable and the slide again.
		gameObject.SetActive(false);

			
	}
}
