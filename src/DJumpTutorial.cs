/*
 * Runs a one-time double-jump tutorial stop. When an object tagged "Player" enters this trigger,
 * it freezes the player's X and Y movement and the chaser's X movement, shows the panel's first
 * child, sets the player's tutorialInput flag and starts Animator playback on the player's second
 * child. While triggered, the next OnDJump event or any touch undoes all of these except
 * tutorialInput and clears the flag.
 */
using UnityEngine;

public class DJumpTutorial : MonoBehaviour {
	private PlayerController playerController;
	private GameObject playerChaser;
	public GameObject dJumpTutorialPanel;

	[SerializeField]
	private bool triggered;

	// Use this for initialization
	void Awake()
	{

		
		playerChaser = GameObject.Find ("PlayerChaser");
		dJumpTutorialPanel = GameObject.Find ("DJumpTutorialPanel");
		playerController = GameObject.Find ("Player").GetComponent<PlayerController>();

		// The handler is attached only when the player controller was found, and OnDestroy
		// detaches it under the same check.
		if(playerController != null)
		{
			playerController.OnDJump += OnJumpDetected;

		}

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0) {
			OnJumpDetected();
		}

	}


	void OnJumpDetected()
	{
		// Touches outside the tutorial reach this method too, so the flag keeps them from doing
		// anything.
		if (triggered) {

			// Clearing the flag with &= ~ leaves any other constraints set on the Rigidbody as
			// they were.
			playerController.gameObject.GetComponent<Rigidbody> ().constraints &= ~RigidbodyConstraints.FreezePositionX;
			playerController.gameObject.GetComponent<Rigidbody> ().constraints &= ~RigidbodyConstraints.FreezePositionY;
			playerController.gameObject.transform.GetChild (1).GetComponent<Animator> ().StopPlayback ();

			playerChaser.GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionX;
			dJumpTutorialPanel.transform.GetChild (0).gameObject.SetActive (false);
			// Later touches or jumps do nothing until the player enters the trigger again.
			triggered = false;
		}


	}

	void OnDestroy()
	{
		if(playerController != null)
		{
			// Without this, the controller's event would keep calling this handler after this
			// component is destroyed.
			playerController.OnDJump -= OnJumpDetected;
			playerController = null;
		}
	}
	






	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			dJumpTutorialPanel.transform.GetChild (0).gameObject.SetActive (true);
			// Adding the flags with |= keeps the constraints already set.
			playerController.gameObject.GetComponent<Rigidbody> ().constraints |= RigidbodyConstraints.FreezePositionX;
			playerController.gameObject.GetComponent<Rigidbody> ().constraints |= RigidbodyConstraints.FreezePositionY;

			playerChaser.GetComponent<Rigidbody> ().constraints |= RigidbodyConstraints.FreezePositionX;
			
			
			playerController.tutorialInput = true;

			playerController.gameObject.transform.GetChild (1).GetComponent<Animator> ().StartPlayback ();

			triggered = true;


		}
		
		
	}





}
