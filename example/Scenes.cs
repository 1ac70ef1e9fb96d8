/*
 * Builds every scene and prefab the scripts expect from code instead of from files. Register gives
 * the engine one builder per scene name and one per prefab path. Each builder creates GameObjects,
 * adds components and fills the controllers' fields as an inspector would. Scene builders run
 * inside the Build call of Engine.LoadScene, so the engine holds back Awake and OnEnable until the
 * builder returns and every field is set. Small helpers stack up: Node makes an object, Ui adds a
 * RectTransform, Btn a button, Label a text, Screen a controller behind a locked CanvasGroup, and
 * Popup a Screen with buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine's scenes and prefabs hold: the objects, components and inspector wiring that the
/// scripts look up, registered with the engine stand-in.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Copied into GameController.deleteData when the title scene is built, so it must be set
	/// before that scene loads; a later change reaches only the next build.
	/// </summary>
	public static bool deleteData;

	public static void Register()
	{
		// Registration order fixes each scene's index, which LoadScene passes to OnLevelWasLoaded:
		// TitleScreen is 0, Upgrade 1, LevelSelect 2, and Level_1 to Level_3 are 3 to 5.
		// Registering again on a later Start keeps those indices, because RegisterScene adds a
		// name to the order only the first time.
		Engine.RegisterScene("TitleScreen", TitleScene);
		// As scenes, Upgrade and LevelSelect get a fresh Canvas around the screen; the Screens/
		// prefabs below build the same screens with no parent.
		Engine.RegisterScene("Upgrade", () => UpgradeScreen(CanvasRoot()));
		Engine.RegisterScene("LevelSelect", () => LevelSelectScreen(CanvasRoot()));
		// All three levels share one builder, LevelScene.
		for (int i = 1; i <= 3; i++)
			Engine.RegisterScene("Level_" + i, LevelScene);

		Engine.RegisterPrefab("Loading/LoadingInterface", () =>
		{
			GameObject loading = Ui("LoadingInterface", null, typeof(LoadingInterface));
			// Host.Frame finds the overlay by the name LoadingInterface and reads the text of its
			// child Tip, so both names must stay as they are.
			loading.GetComponent<LoadingInterface>().tipsText = Label("Tip", loading.transform);
			return loading;
		});
		// Each popup is a parentless Screen plus one Btn per listed name, so its buttons refuse
		// taps until its CanvasGroup is made interactable.
		Engine.RegisterPrefab("Popups/SettingsPopup", () => Popup<SettingsPopupController>("SettingsPopup", "CloseButton_SettingsPopup"));
		Engine.RegisterPrefab("Popups/ExitPopup", () => Popup<ExitPopupController>("ExitPopup", "NoButton_ExitPopup", "YesButton_ExitPopup"));
		Engine.RegisterPrefab("Popups/PausePopup", () => Popup<PausePopupController>("PausePopup", "ResumeButton_PausePopup", "RestartButton_PausePopup", "MenuButton_PausePopup"));
		Engine.RegisterPrefab("Popups/GameOverPopup", GameOverPopup);
		Engine.RegisterPrefab("Screens/TitleScreen", () => TitleScreen(null));
		Engine.RegisterPrefab("Screens/Upgrade", () => UpgradeScreen(null));
		Engine.RegisterPrefab("Screens/LevelSelect", () => LevelSelectScreen(null));
		Engine.RegisterPrefab("Screens/InGameInterface", () => InGameScreen(null));
		Engine.RegisterAsset("Sounds/MainSound", new AudioClip("MainSound"));
		Engine.RegisterAsset("Sounds/ButtonSound", new AudioClip("ButtonSound"));
	}

	static GameObject Node(string name, Transform parent, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		// With no parent the object stays a root, and Host.Screen prints only objects under an
		// active Canvas.
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject Ui(string name, Transform parent, params Type[] types)
	{
		Type[] all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		// RectTransform comes first for every UI node; for Ui("Tip", p, typeof(Text)) Node
		// receives RectTransform, Text. The casts of transform to RectTransform in CanvasRoot,
		// LevelSelectScreen and InGameScreen are made only on nodes built here.
		types.CopyTo(all, 1);
		return Node(name, parent, all);
	}

	static GameObject Btn(string name, Transform parent)
	{
		// Every button gets a ButtonTrigger beside its Button. The swipe hints and RateButton
		// below are made with Ui instead and have none.
		return Ui(name, parent, typeof(Button), typeof(ButtonTrigger));
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Transform CanvasRoot(string name = "Canvas")
	{
		// The 1080 by 1920 size puts the centre at 540, 960, the point where Host's touch and drag
		// commands press.
		GameObject canvas = Ui(name, null, typeof(Canvas), typeof(CanvasGroup));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
		return canvas.transform;
	}

	/// <summary>
	/// A screen takes no taps until its controller is told that it was loaded.
	/// </summary>
	static GameObject Screen(string name, Transform canvas, Type controller)
	{
		GameObject screen = Ui(name, canvas, typeof(CanvasGroup), controller);
		// Engine.TakesTaps walks from a button up through its parents and refuses the tap if any
		// CanvasGroup on the way is not interactable, so this one flag locks every button inside
		// the screen.
		screen.GetComponent<CanvasGroup>().interactable = false;
		return screen;
	}

	static GameObject Popup<T>(string name, params string[] buttons) where T : GenericPopup
	{
		GameObject popup = Screen(name, null, typeof(T));
		foreach (string button in buttons)
			Btn(button, popup.transform);
		return popup;
	}

	static void TitleScene()
	{
		GameObject gameController = Node("GameController", null, typeof(GameController));
		// Set before any Awake runs, because LoadScene builds the scene inside Engine.Build.
		gameController.GetComponent<GameController>().deleteData = deleteData;
		Node("SoundHolder", gameController.transform);
		// SoundHolder and LoadingCanvas are children of GameController, so when a scene load
		// destroys root objects they go or stay with it.
		CanvasRoot("LoadingCanvas").SetParent(gameController.transform, false);
		TitleScreen(CanvasRoot());
		Node("iAP", null, typeof(CompleteProject.Purchaser));
		Node("Services", null, typeof(instantiateComponents), typeof(AdmobControllerScript), typeof(FPSDisplay));
	}

	static GameObject TitleScreen(Transform canvas)
	{
		GameObject screen = Screen("TitleScreen", canvas, typeof(TitleScreenController));
		// Names follow the pattern role_TitleScreen. Host's tap command matches a button by this
		// exact name.
		foreach (string button in new[] { "PlayButton", "SettingsButton", "BackButton", "rateButton", "likeButton", "removeAds" })
			Btn(button + "_TitleScreen", screen.transform);
		Label("removeAdsPriceText", screen.transform);
		return screen;
	}

	static Transform UpgradePanel(string name, string buyButton, Transform parent)
	{
		Transform panel = Ui(name, parent).transform;
		Transform slots = Ui("SlotsHolder", panel).transform;
		// Ten childless slot images form a row, which Host.Print shows on one line grouped by
		// sprite name. With three FullSlot slots first and seven EmptySlot slots after, it prints
		// SlotsHolder: 3 FullSlot, 7 EmptySlot.
		for (int i = 1; i <= 10; i++)
			Ui("Slot" + i, slots, typeof(Image));
		// The price label sits inside the buy button, so Host.Print shows the button's name with
		// [tap] or [no taps], then the price one step deeper.
		Label("PriceText", Btn(buyButton, panel).transform);
		return panel;
	}

	static GameObject UpgradeScreen(Transform canvas)
	{
		GameObject screen = Screen("Upgrade", canvas, typeof(UpgradeController));
		UpgradeController upgrade = screen.GetComponent<UpgradeController>();
		Transform s = screen.transform;
		foreach (string button in new[] { "PlayButton", "BackButton", "WeaponButton", "ArmorsButton" })
			Btn(button + "_Upgrade", s);
		upgrade.totalXP = Label("totalXP", s);
		upgrade.jumpPowerPanel = UpgradePanel("JumpPowerPanel", "BuyJumpUpgradeButton", s);
		upgrade.doubleJumpPowerPanel = UpgradePanel("DoubleJumpPowerPanel", "BuyDoubleJumpUpgradeButton", s);
		upgrade.specialPowerPanel = UpgradePanel("SpecialPowerPanel", "BuySpecialUpgradeButton", s);
		// Slot sprites for the controller to swap in; their names are what Host.Print shows for
		// each slot.
		upgrade.fullSlotImage = new Sprite("FullSlot");
		upgrade.emptySlotImage = new Sprite("EmptySlot");

		Transform armor = Ui("ArmorTab", s).transform;
		upgrade.leftArrowArmor = Btn("ArrowLeft_Armor", armor);
		upgrade.rightArrowArmor = Btn("ArrowRight_Armor", armor);
		upgrade.skinsHolder = Ui("SkinsHolder", armor).transform;
		// One material per skin button: Skin1 fills index 0 and Skin6 index 5, so the array length
		// must match the loop count.
		upgrade.playerSkins = new Material[6];
		for (int i = 1; i <= 6; i++)
		{
			Transform skin = Btn("Skin" + i, upgrade.skinsHolder).transform;
			Label("Equipped", skin, "EQUIPPED");
			Label("Lock", skin, "LOCKED");
			Label("Selected", skin, "SELECTED");
			upgrade.playerSkins[i - 1] = new Material("Skin" + i);
		}
		upgrade.buySkinButton = Btn("BuyMaterialButton", armor);
		Label("PriceText", Ui("Buy", upgrade.buySkinButton.transform).transform);
		upgrade.likeButton = Btn("likeButton", armor);
		// Starts inactive, and Host's tap command finds only buttons that are active in the
		// hierarchy.
		upgrade.likeButton.SetActive(false);
		upgrade.CharLock = Label("CharLock", armor, "LOCKED").gameObject;
		upgrade.armorObjects = new[] { armor.gameObject };

		Transform weapon = Ui("WeaponTab", s).transform;
		upgrade.leftArrowPrimaryWeapon = Btn("LeftArrow_PrimaryWeapon", weapon);
		upgrade.rightArrowPrimaryWeapon = Btn("RightArrow_PrimaryWeapon", weapon);
		upgrade.leftArrowSecondaryWeapon = Btn("LeftArrow_SecondaryWeapon", weapon);
		upgrade.rightArrowSecondaryWeapon = Btn("RightArrow_SecondaryWeapon", weapon);
		upgrade.weaponObjects = new[] { weapon.gameObject };

		// Players, weapons, the menu model and the platform are roots outside any canvas, so
		// Host.Screen never prints them.
		upgrade.players = new[] { Node("Player1", null), Node("Player2", null) };
		upgrade.primaryWeapon = new[] { Node("PrimaryWeapon1", null), Node("PrimaryWeapon2", null), Node("PrimaryWeapon3", null) };
		upgrade.secondaryWeapon = new[] { Node("SecondaryWeapon1", null), Node("SecondaryWeapon2", null), Node("SecondaryWeapon3", null) };
		upgrade.playerMaterial = Node("PlayerModel", null, typeof(Renderer), typeof(PlayerMenuRotation)).GetComponent<Renderer>();
		Node("Platforma", null);

		GameObject prompt = Ui("RatePrompt", s, typeof(RatingScript));
		RatingScript rating = prompt.GetComponent<RatingScript>();
		rating.UpgradeController = upgrade;
		// RateButton has a plain Button whose click calls RateUs directly.
		Ui("RateButton", prompt.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(rating.RateUs);
		return screen;
	}

	static GameObject LevelSelectScreen(Transform canvas)
	{
		GameObject screen = Screen("LevelSelect", canvas, typeof(LevelSelectController));
		LevelSelectController select = screen.GetComponent<LevelSelectController>();
		Transform s = screen.transform;
		select.levelsHolder = Ui("LevelsHolder", s);
		for (int i = 1; i <= 3; i++)
		{
			GameObject level = Btn("Level0" + i, select.levelsHolder.transform);
			// Level buttons sit 292 apart: Level01 at x 0, Level02 at 292 and Level03 at 584. The
			// first is larger, 280 by 420 against 240 by 360.
			level.transform.localPosition = new Vector3((i - 1) * 292, 0, 0);
			((RectTransform)level.transform).sizeDelta = i == 1 ? new Vector2(280, 420) : new Vector2(240, 360);
		}
		// The children of the screen are numbered in the order they are made here, from
		// LevelsHolder at 0 to the three labels at 1 to 3, so adding a child above the hints moves
		// them off 4 and 5.
		select.levelDescriptionText = Label("levelDescriptionText", s);
		select.highScoreXPText = Label("highScoreXPText", s);
		select.highScoreDistanceText = Label("highScoreDistanceText", s);
		// Children 4 and 5: swipe hints, greyed until the tutorial is done.
		Ui("SwipeHintLeft", s, typeof(Button));
		Ui("SwipeHintRight", s, typeof(Button));
		select.totalXP = Label("totalXP", s);
		select.unlockLevelHolder = Ui("UnlockLevelHolder", s);
		Label("PriceText", Btn("UnlockLevButton", select.unlockLevelHolder.transform).transform);
		Btn("BackButton_Select", s);
		return screen;
	}

	static GameObject TutorialPanel(string name, Transform parent, string tip)
	{
		GameObject panel = Ui(name, parent);
		// The tip starts inactive, and Host.Print skips inactive children, so the panel prints
		// nothing until a script turns the tip on.
		Label("Tip", panel.transform, tip).gameObject.SetActive(false);
		return panel;
	}

	static GameObject InGameScreen(Transform canvas)
	{
		GameObject screen = Screen("InGame", canvas, typeof(InGameController));
		InGameController inGame = screen.GetComponent<InGameController>();
		Transform s = screen.transform;
		// PlayerInputController maps a button to a key only when the button's name parses as a
		// Buttons value, so renaming an in-game button drops its key without an error.
		Btn("PauseButton_InGame", s);
		Btn("JumpButton_InGameInterface", s).GetComponent<ButtonTrigger>().jumpButton = true;
		inGame.specialButton = Btn("SpecialButton_InGameInterface", s).GetComponent<Button>();
		inGame.distanceRunText = Label("distanceRunText", s);
		inGame.coinsText = Label("coinsText", s);
		inGame.coinsMultiplicatorText = Label("coinsMultiplicatorText", s);
		// The image has no sprite, so Host.Print shows it as bar followed by its x scale as a
		// percentage; a scale of 0.5 prints 50%.
		inGame.specialPowerBar = (RectTransform)Ui("specialPowerBar", s, typeof(Image)).transform;
		TutorialPanel("JumpTutorialPanel", s, "TAP JUMP");
		TutorialPanel("DJumpTutorialPanel", s, "TAP JUMP AGAIN IN THE AIR");
		TutorialPanel("HoldTutorialPanel", s, "HOLD SPECIAL");
		GameObject alert = Ui("SpeedAlert", s, typeof(speedAlertController));
		alert.GetComponent<speedAlertController>().alertTime = 2f;
		alert.transform.localPosition = new Vector3(0, -150, 0);
		Label("AlertText", alert.transform, "SPEED UP!");
		return screen;
	}

	static GameObject Trigger(string name, Transform parent, float x, params Type[] types)
	{
		GameObject trigger = Node(name, parent, types);
		// A collider is one unit on each side by default. Physics.Simulate counts an overlap when
		// the centres are closer than half the summed sizes on every axis, which is 1 here. The x
		// argument is the local position along the track.
		trigger.AddComponent<Collider>();
		trigger.transform.localPosition = new Vector3(x, 0, 0);
		return trigger;
	}

	/// <summary>
	/// One short track: the tutorials' triggers, coins, and an obstacle that ends the run.
	/// </summary>
	static void LevelScene()
	{
		InGameScreen(CanvasRoot());
		// Player is the only object here with both a Rigidbody and a Collider, so Physics.Simulate
		// tests overlaps from it alone. Coins, tutorial triggers and the obstacle register only
		// when the player touches them.
		GameObject player = Node("Player", null, typeof(Rigidbody), typeof(Collider), typeof(PlayerInputController), typeof(PlayerController));
		// AutoCam's Start finds its target by the tag Player, and Camera.main looks for
		// MainCamera, so both tags are needed.
		player.tag = "Player";
		Node("Model", player.transform);
		Node("Animated", player.transform, typeof(Animator));
		Node("PlayerChaser", null, typeof(Rigidbody)).transform.position = new Vector3(-3, 0, 0);
		GameObject camera = Node("Camera", null, typeof(Camera), typeof(AutoCam), typeof(CameraPerspectiveZom));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(-4, 2, -10);
		Node("Destroyers", null, typeof(DestroyersController)).GetComponent<DestroyersController>().distanceForCamera = 20;
		Node("LevelController", null, typeof(LevelController));

		Transform tutorial = Node("Tutorial", Node("TutorialController", null, typeof(TutorialController)).transform).transform;
		Trigger("JumpTrigger", tutorial, 30, typeof(JumpTutorial));
		Trigger("DJumpTrigger", tutorial, 50, typeof(DJumpTutorial));
		Trigger("HoldTrigger", tutorial, 70, typeof(HoldTutorial));
		// Coins lie at x 4, 6 and so on up to 104, which makes 51 coins, all before the obstacle
		// at 110. The tutorial triggers at 30, 50 and 70 share their x with three of them.
		for (int x = 4; x < 105; x += 2)
			Trigger("Coin", null, x).tag = "Coin";
		Trigger("Obstacle", null, 110).tag = "Obstacle";
	}

	static GameObject GameOverPopup()
	{
		GameObject popup = Popup<GameOverPopupController>("GameOverPopup", "RestartButton_GameOverPopup", "MenuButton_GameOverPopup", "LeaderBoard_GameOverPopup", "Achievement_GameOverPopup");
		GameOverPopupController gameOver = popup.GetComponent<GameOverPopupController>();
		Transform p = popup.transform;
		gameOver.coinsText = Label("coinsText", p);
		gameOver.totalCoinsText = Label("totalCoinsText", p);
		gameOver.distanceText = Label("distanceText", p);
		gameOver.scoreText = Label("scoreText", p);
		gameOver.imageForHighScore = Label("NewBest", p, "NEW BEST!").gameObject;
		gameOver.starForXP = Label("StarCoins", p, "* coins").gameObject;
		gameOver.starForDistance = Label("StarDistance", p, "* distance").gameObject;
		gameOver.tipsText = Label("Tip", p);
		return popup;
	}
}
