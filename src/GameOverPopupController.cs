/*
 * Fills the game-over popup with the level's coins, total money, run distance and score. It then
 * checks the floored coins and the rounded distance against this level's saved records. Each
 * record that is beaten is stored and saved, and the popup shows the high-score image and that
 * record's star. The buttons reload the game scene, open the upgrade scene, or show the
 * leaderboards or achievements UI, connecting the game service first when it is not connected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPopupController : GenericPopup
{

	public Text coinsText;
	public Text totalCoinsText;
	public Text distanceText;
	public Text scoreText;

	private SaveController saveController;

	public GameObject imageForHighScore;

	public GameObject starForXP;
	public GameObject starForDistance;
	public Text tipsText;

	void Awake()
	{
		// With integer arguments the upper bound is exclusive, so the index stays within the
		// array.
		tipsText.text = LevelsSettings.tipsOnLoading [UnityEngine.Random.Range(0, LevelsSettings.tipsOnLoading.Length)];
	}

	public override void Start ()
	{
		base.Start ();
		// All three start hidden, so only records beaten in this run are shown.
		imageForHighScore.SetActive(false);
		starForXP.SetActive (false);
		starForDistance.SetActive (false);

		saveController = GameController.current.GetSaveController();

		coinsText.text = Mathf.Floor(LevelController.coinsPerLevel).ToString();
		totalCoinsText.text = saveController.money.ToString();


		distanceText.text = Mathf.Round( PlayerController.distancePlayerRun).ToString();

		scoreText.text = PlayerController.score.ToString();


		// For example, 12.7 coins floors to 12; if the stored record is 10, 12 is saved as the new
		// record.
		if(Mathf.Floor( LevelController.coinsPerLevel) > saveController.highScoreXP[ saveController.currentLevel ])
		{
			imageForHighScore.SetActive(true);
			starForXP.SetActive(true);
			saveController.highScoreXP[ saveController.currentLevel ] =  (int)Mathf.Floor(LevelController.coinsPerLevel);
			saveController.SaveData();
		}

		// This check is separate from the coins check, so one run can set both records and save
		// twice.
		if( Mathf.Round(PlayerController.distancePlayerRun) > saveController.highScoreDistance[ saveController.currentLevel ])
		{
			imageForHighScore.SetActive(true);
			starForDistance.SetActive(true);
			saveController.highScoreDistance[ saveController.currentLevel ] = (int)Mathf.Round(PlayerController.distancePlayerRun);
			saveController.SaveData();
		}
	}

	

	public override void PerformClickActions(GameObject button)
	{
		base.PerformClickActions(button);
		
		if(button.name == "RestartButton_GameOverPopup")
		{
			assetsController.LoadNewScene(SceneNames.Game, true);
		}
		
		if(button.name == "MenuButton_GameOverPopup")
		{
			assetsController.LoadNewScene(SceneNames.Upgrade, true);
		}

		if(button.name == "LeaderBoard_GameOverPopup")
		{
			// The UI is requested right after Connect is called.
			if (!SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected) {
				SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
			}
			Debug.Log ("Leaderboard Button pressed");
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI ();
		}
		if(button.name == "Achievement_GameOverPopup")
		{
			if (!SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected) {
				SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
			}
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI ();
		}
	}
}
