/*
 * Pause popup. Restart loads the game scene, Menu loads the upgrade scene, and Resume closes the
 * popup and resumes the level once it has closed.
 */
using UnityEngine;

public class PausePopupController : GenericPopup
{

	void Awake()
	{
	}

	public override void Start ()
	{
		base.Start ();
	}

	

	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
		if(button.name == "ResumeButton_PausePopup")
		{
			ClosePopup();
			// The handler runs on the next popup-closed event and then removes itself.
			assetsController.onPopupWasClosed += ResumeGameEvent;
		}

		
		if(button.name == "RestartButton_PausePopup")
		{
			assetsController.LoadNewScene(SceneNames.Game, true);
		}
		
		if(button.name == "MenuButton_PausePopup")
		{
			assetsController.LoadNewScene(SceneNames.Upgrade, true);
		}
	}

	private void ResumeGameEvent(GameObject obj)
	{
		
		
		assetsController.onPopupWasClosed -= ResumeGameEvent;
		LevelController.instance.ResumeGame();
	}

}
