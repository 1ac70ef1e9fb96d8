/*
 * Keeps one persistent GameController, reachable through the static current field, that owns the
 * other controllers as components on its own GameObject. The first instance to wake initializes
 * everything and survives scene loads. Getters create a missing controller on demand, while the
 * private setters keep whichever instance was stored first. At startup it loads or deletes the
 * save data and, a tenth of a second later, raises onInterfaceWasLoaded for the title screen.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Inspector flag: when set, LoadGame deletes saved data instead of loading it.
	/// </summary>
	public bool deleteData;

	#region controller initializer
	public static GameController current;
	
	private Canvas canvas;
	private Canvas loadingCanvas;
	
	public static GameObject soundHolder;
	

	//controllers:
	private SaveController saveController;
	private ButtonsController buttonsController;
	private TweenController tweenController;
	private AssetsController assetsController;
	private SoundController soundController;
	
	void Awake()
	{
		// Any instance waking while current is already set is destroyed immediately, together with
		// its GameObject.
		if (!current)
		{
			current = this;
			InitializeController();
		}
		else DestroyImmediate(gameObject);
	}
	public static bool mainSoundOnScene;
	private void InitializeController()
	{
		// The controllers added below live on this object, so they persist too; AssetsController
		// relies on this to receive OnLevelWasLoaded.
		DontDestroyOnLoad (gameObject);
		mainSoundOnScene = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Both canvases must exist under these names in the starting scene.
		SetCanvas(GameObject.Find("Canvas").transform);
		SetLoadingCanvas(GameObject.Find("LoadingCanvas").transform);
		
		SetSaveController(gameObject.AddComponent<SaveController>());
		SetButtonsController(gameObject.AddComponent<ButtonsController>());
		SetTweenController(gameObject.AddComponent<TweenController>());
		SetAssetsController(gameObject.AddComponent<AssetsController>());	
		SetSoundController(gameObject.AddComponent<SoundController>());	
		
		// Requires a child named SoundHolder; the main loop sound is attached to it.
		soundHolder = transform.Find ("SoundHolder").gameObject;
		StartGameController();
		if(!mainSoundOnScene)
		{
			mainSoundOnScene = true;
			GetSoundController().AddLoopSound(soundHolder,"MainSound", true, true);
		}
	}
	#endregion
	/// <summary>
	/// Called by AssetsController after each scene load, since the previous scene's Canvas is gone.
	/// </summary>
	public void ReinitializeEveryScene()
	{
		SetCanvas (GameObject.Find ("Canvas"));
	}
	#region controller setter and getters
	//Setters:
	public void SetCanvas(Transform _canvas)
	{
		if (_canvas == null)
			Debug.Log (this+"canvas is null");
		else
			canvas = _canvas.GetComponent<Canvas>();
	}
	public void SetCanvas(GameObject _canvas)
	{
		if (_canvas == null)
			Debug.Log (this+"canvas is null");
		else
			canvas = _canvas.GetComponent<Canvas>();
	}
	
	public void SetLoadingCanvas(Transform _canvas)
	{
		if (_canvas == null)
			Debug.Log (this+"canvas is null");
		else
			loadingCanvas = _canvas.GetComponent<Canvas>();
	}
	
	private void SetSaveController(SaveController _saveController)
	{
		// Keeps the first assigned controller; later calls are ignored while one is stored, as in
		// the other controller setters.
		if (saveController == null)
			saveController = _saveController;
	}
	
	private void SetButtonsController(ButtonsController _buttonsController)
	{
		if (buttonsController == null)
			buttonsController = _buttonsController;
	}

	private void SetTweenController(TweenController _tweenController)
	{
		if (tweenController == null)
			tweenController = _tweenController;
	}
	
	private void SetAssetsController(AssetsController _assetsController)
	{
		if (assetsController == null)
			assetsController = _assetsController;
	}

	public void SetSoundController(SoundController _soundController)
	{
		// InitializeSoundManager runs only for the first controller stored.
		if (soundController == null) {
			soundController = _soundController;
			soundController.InitializeSoundManager(0.8f, 0.2f);
		}
	}
	
	//Getters:
	public Canvas GetCanvas()
	{
		// Unity treats a destroyed object as null, so this also re-finds the canvas after a scene
		// change; a missing Canvas object makes .transform throw before SetCanvas's null check.
		if (canvas == null)
			SetCanvas(GameObject.Find("Canvas").transform);
		return canvas;
	}	

	public Canvas GetLoadingCanvas()
	{
		if (loadingCanvas == null)
			SetLoadingCanvas(GameObject.Find("LoadingCanvas").transform);
		return loadingCanvas;
	}
	
	public SaveController GetSaveController()
	{
		if (saveController == null)
			SetSaveController(gameObject.AddComponent<SaveController>());
		return saveController;
	}
	
	public ButtonsController GetButtonsController()
	{
		if (buttonsController == null)
			SetButtonsController(gameObject.AddComponent<ButtonsController>());
		return buttonsController;
	}
	
	public TweenController GetTweenController()
	{
		if (tweenController == null)
			SetTweenController(gameObject.AddComponent<TweenController>());
		return tweenController;
	}
	
	public AssetsController GetAssetsController()
	{
		if (assetsController == null)
			SetAssetsController(gameObject.AddComponent<AssetsController>());
		return assetsController;
	}

	public SoundController GetSoundController()
	{
		if (soundController == null) 
			SetSoundController(gameObject.AddComponent<SoundController>());
		return soundController;
	}
	#endregion
	
	private void StartGameController()
	{
		LoadGame();
		
		// The delay means interfaces that subscribe in their Start are already listening when
		// StartFromAnotherScene raises the event.
		Invoke("StartFromAnotherScene", 0.1f);
	}
	
	private void StartFromAnotherScene()
	{		
		// Enables the buttons of whichever interfaces are subscribed, through their one-shot
		// AllWasLoaded handler.
		assetsController.TriggerInterfaceWasLoadedEvent(InterfacesName.TitleScreen);
	}

	private void LoadGame()
	{
		// Chooses between LoadData and DeleteData from the deleteData flag.
		if(!deleteData)
			saveController.LoadData();
		else
			saveController.DeleteData();

	}

}
