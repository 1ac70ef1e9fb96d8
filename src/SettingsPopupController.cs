/*
 * Popup whose only button-specific action is closing it with its Close button.
 */
using UnityEngine;

public class SettingsPopupController : GenericPopup
{




	public override void Start ()
	{
		base.Start ();

	}

	

	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
		if(button.name == "CloseButton_SettingsPopup")
		{
			
			ClosePopup();
		}

	}

}
