/*
 * When the player enters the trigger, freezes time and shows the hold panel's first child. After a
 * short real-time delay, pressing special restores time, hides the panel and records the tutorial
 * in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class HoldTutorial : MonoBehaviour {
    PlayerInputController playerInputController;
    public GameObject holdTutorialPanel;
    [SerializeField]
    bool triggered;


    // Use this for initialization
    void Awake () {
        holdTutorialPanel = GameObject.Find("HoldTutorialPanel");
        playerInputController = GameObject.Find("Player").GetComponent<PlayerInputController>();
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			holdTutorialPanel.transform.GetChild(0).gameObject.SetActive(true);
			Time.timeScale = 0;

			StartCoroutine(TriggerActiveTutorial());
		}
	}


	IEnumerator TriggerActiveTutorial()
	{
		// A realtime wait is needed, since a scaled wait never ends at timeScale 0.
		yield return new WaitForSecondsRealtime(0.4f);

		triggered = true;
	}	
	
	// Update is called once per frame
	void Update () {

		if(triggered)
		{
			if(playerInputController.GetInput().special)
			{
				Time.timeScale = 1;
				triggered = false;

				holdTutorialPanel.transform.GetChild(0).gameObject.SetActive(false);

				PlayerPrefs.SetInt("tutorial", 1);
			}
		}


	}
}
