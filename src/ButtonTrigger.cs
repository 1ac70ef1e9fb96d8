/*
 * Forwards a UI Button's hover and click events to the ButtonsController held by
 * GameController.current. Start launches a coroutine that polls once per frame, logging while it
 * waits, until that controller exists, and only then adds ButtonPress as the click listener, so
 * clicks before that reach nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{
	ButtonsController buttonsController;
	public bool pressedButton;
	public bool jumpButton;
	public bool buttonWithSound = true;
	
	private void Start () 
	{
		StartCoroutine (IntitializeButtonTrigger ());
	}
	
	IEnumerator IntitializeButtonTrigger ()
	{
		
		buttonsController = GameController.current.GetButtonsController ();
		while (buttonsController == null) {
			buttonsController = GameController.current.GetButtonsController ();
			Debug.Log ("INPUT MANAGER Not Found");
			yield return null;
		}

		Button btn = GetComponent<Button> ();
		btn.onClick.AddListener (ButtonPress);
	}
	
	public void OnPointerEnter (PointerEventData data)
	{
		// Hover is ignored for pressedButton buttons and until the coroutine has found the
		// controller.
		if (!pressedButton && buttonsController != null) {
			buttonsController.TriggerButtonPressed (gameObject);
		}
	}
	public void OnPointerExit (PointerEventData data)
	{
		if (!pressedButton && buttonsController != null) {
			buttonsController.TriggerButtonUp (gameObject);
		}
	}

	private void OnDestroy ()
	{
		GetComponent<Button> ().onClick.RemoveAllListeners ();
	}

	public void ButtonPress ()
	{
		if (buttonWithSound) {
			GameController.current.GetSoundController ().AddFxSound (GameController.soundHolder, "ButtonSound", false);
		}
		// On click, jump buttons send a press and all other buttons send a down event.
		if (jumpButton) {
			buttonsController.TriggerButtonPressed (gameObject);
		} else {
			buttonsController.TriggerButtonDown (gameObject);
		}
	}
}
