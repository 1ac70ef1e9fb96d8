/*
 * Counts coins for one level run. When the player dies, it adds them to the saved totals, unlocks
 * money achievements past fixed thresholds, stops the camera follow and opens the game-over popup.
 * Awake registers only the first instance and subscribes GameOver to the death event. A coroutine
 * then waits for the end of the frame, fetches the save and asset controllers, and polls for the
 * Camera and InGame objects. GameOver uses all four references, so it assumes that setup has
 * finished.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;

public class LevelController : MonoBehaviour
{
	private GameObject mainCamera;
	public static float coinsPerLevel;
	public static LevelController instance;

	private SaveController saveController;
	private AssetsController assetsController;
	private GameObject inGameInterface;

	public LevelController ()
	{
	}

	void Awake ()
	{
		// A later instance returns before subscribing, so only the first one ever handles deaths.
		if (instance) {
			return;
		}
		instance = this;
		PlayerController.onPlayerDeath += GameOver;
		coinsPerLevel = 0;
		StartCoroutine (InitializeLevelController ());
	}

	private IEnumerator InitializeLevelController ()
	{
		yield return new WaitForEndOfFrame ();
		saveController = GameController.current.GetSaveController ();
		assetsController = GameController.current.GetAssetsController ();

		mainCamera = GameObject.Find ("Camera");
		while (mainCamera == null) {
			mainCamera = GameObject.Find ("Camera");
			yield return null;
		}

		inGameInterface = GameObject.Find ("InGame");
		while (inGameInterface == null) {
			inGameInterface = GameObject.Find ("InGame");
			yield return null;
		}
	}

	void GameOver ()
	{
		// The float total is truncated, so 12.7 coins credit 12.
		saveController.money += (int)coinsPerLevel;
		saveController.collectedMoney += (int)coinsPerLevel;
		saveController.SaveData ();
		if (saveController.collectedMoney > 5000) {
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("moneyIsPowerI");
		}
		if (saveController.collectedMoney > 30000) {
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("moneyIsPowerII");
		}
		if (saveController.collectedMoney > 90000) {
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("moneyIsPowerIII");
		}
		// Unsubscribing here means later death events no longer reach this handler.
		PlayerController.onPlayerDeath -= GameOver;
		mainCamera.GetComponent<AutoCam> ().enabled = false;
		assetsController.LoadPopup (PopupNames.GameOverPopup, inGameInterface);
	}

	public void PauseGame ()
	{
		Time.timeScale = 0f;
	}

	public void ResumeGame ()
	{
		Time.timeScale = 1f;
	}

	void OnDestroy ()
	{
		PlayerController.onPlayerDeath -= GameOver;
	}
}
