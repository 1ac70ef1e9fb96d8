/*
 * Holds the run at a tutorial trigger until the player jumps. Entering the trigger freezes Z
 * position on the player and chaser rigidbodies, puts the player's animator in playback mode,
 * shows the panel and stops the second SoundHolder audio source. A jump event or any touch then
 * undoes each step and plays that source again.
 */
using UnityEngine;

public class JumpTutorial : MonoBehaviour {
    public GameObject jumpTutorialPanel;
    private PlayerController playerController;
    private GameObject playerChaser;

    /// <summary>
    /// Guards OnJumpDetected so jumps and touches outside the tutorial do nothing.
    /// </summary>
    [SerializeField]
    private bool triggered;
    [SerializeField]
    private AudioSource[] audio;


    void Awake()
    {
        playerChaser = GameObject.Find("PlayerChaser");

        jumpTutorialPanel = GameObject.Find("JumpTutorialPanel");

        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
        if(playerController != null)
        {
			playerController.OnJump += OnJumpDetected;
        }        
    }


    void Update()
    {
        // Any touch ends the tutorial, even without an OnJump event.
        if (Input.touchCount > 0)
        {
            OnJumpDetected();
        }        
    }


    void OnJumpDetected()
    {     
        if (triggered)
        {
            // AND with the complement clears only the FreezePositionZ bit and keeps the other
            // constraints.
            playerController.gameObject.GetComponent<Rigidbody>().constraints &= (~RigidbodyConstraints.FreezePositionZ);
            playerChaser.GetComponent<Rigidbody>().constraints &= (~RigidbodyConstraints.FreezePositionZ);
            // Leaves the playback mode started on entry, so the animator runs live again.
            playerController.gameObject.transform.GetChild(1).GetComponent<Animator>().StopPlayback();
            
            jumpTutorialPanel.transform.GetChild(0).gameObject.SetActive(false);

            triggered = false;

            audio[1].Play();
        }
    }


    void OnDestroy()
    {
        if (playerController != null)
        {
			playerController.OnJump -= OnJumpDetected;
            playerController = null;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            // Makes PlayerController treat the next screen touch as a jump.
            playerController.tutorialInput = true;


            // The audio array is filled only here, so index 1 needs at least two AudioSources on
            // SoundHolder before OnJumpDetected can play it.
            audio = GameObject.Find("SoundHolder").GetComponents<AudioSource>();

            audio[1].Stop();

            jumpTutorialPanel.transform.GetChild(0).gameObject.SetActive(true);            

            playerController.gameObject.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
            playerChaser.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
            playerController.gameObject.transform.GetChild(1).GetComponent<Animator>().StartPlayback();

            triggered = true;
        }
    }
}
