/*
 * Popup where the No button closes it and the Yes button quits the application.
 */
using UnityEngine;

public class ExitPopupController : GenericPopup
{
	public override void Start ()
	{
		base.Start ();

	}
	
	
	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);

		if(button.name == "NoButton_ExitPopup")
		{
			
			ClosePopup();
		}


		if(button.name == "YesButton_ExitPopup")
		{

			Application.Quit();
		}

	}

}
