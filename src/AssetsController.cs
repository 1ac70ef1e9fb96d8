/*
 * Runs screen, scene and popup changes behind a loading overlay that LoadingAnimationManager
 * slides in and out. Each Load method records what to load and subscribes a one-shot handler to
 * the overlay's slide-in event. That handler swaps the content while the screen is covered. It
 * then either slides the overlay out, or, when the autotransition flag is false, raises
 * onMiddleTransitionReached and leaves the overlay up until ContinueLevelTransition is called.
 * Finishing a slide-out raises onInterfaceWasLoaded, which interfaces use to enable their buttons.
 * Pending targets live in shared fields that a second request overwrites.
 */
using UnityEngine;

public class AssetsController : MonoBehaviour {
	/// <summary>
	/// Set true only by LoadNewScene, and cleared by the completion handlers and by either Trigger
	/// method when it has subscribers.
	/// </summary>
	public static bool isLoading;	
	/// <summary>
	/// Assigned by each GenericInterfaceController as it finishes initializing, so it holds the
	/// most recent one; LoadNewScene calls Disable on it and needs it set.
	/// </summary>
	public static GenericInterfaceController currentInterface;

	//Variables for the loadings
	private LoadingAnimationManager loadingAnimation;
	private string levelToLoad;
	private InterfacesName interfaceToLoad;

	private SceneNames currentScene;

	private GameObject interfaceToDestroy;
	private SaveController saveController;

	/// <summary>
	/// Set by LoadInterfaceInNewScene so that, after the scene loads, ContinueLevelTransition also
	/// instantiates interfaceToLoad; cleared once used.
	/// </summary>
	private bool loadInterface = false;
	private GameObject currentLoadingInterface;
	/// <summary>
	/// Copied from each Load call's autotransition flag and read at the covered midpoint: true
	/// slides the overlay out at once, false raises onMiddleTransitionReached instead.
	/// </summary>
	private bool continueTransition = false;
	
	void Start () 
	{
		loadingAnimation = gameObject.AddComponent<LoadingAnimationManager>();
		saveController = GameController.current.GetSaveController();
	}

	#region listeners
	public event MiddleTransitionReached onMiddleTransitionReached;
	public void TriggerMiddleTransitionReachedEvent()
	{
		if(onMiddleTransitionReached != null)
			onMiddleTransitionReached();
	}

	public event InterfaceWasLoaded onInterfaceWasLoaded;
	/// <summary>
	/// isLoading is cleared only when some handler is subscribed; with none the call does nothing.
	/// </summary>
	public void TriggerInterfaceWasLoadedEvent(InterfacesName currentLoadedScreen)
	{
		if(onInterfaceWasLoaded != null){
			isLoading = false;
			onInterfaceWasLoaded(currentLoadedScreen);
		}
	}

	public event PopupWasClosed onPopupWasClosed;
	public void TriggerPopupWasClosedEvent(GameObject parent)
	{
		if(onPopupWasClosed != null){
			isLoading = false;
			onPopupWasClosed(parent);
		}
	}
	#endregion

	#region load functions
	/// <summary>
	/// Same steps as LoadNewInterface.
	/// </summary>
	public void LoadInterface(InterfacesName screen, GameObject _interfaceToDestroy, bool autotransition = true)
	{
		Debug.Log("1 LoadNewInterface"+screen);
		loadingAnimation.StartInterfaceTransition();
		interfaceToLoad = screen;
		interfaceToDestroy = _interfaceToDestroy;

		continueTransition = autotransition;
		loadingAnimation.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
	}
	/// <summary>
	/// Slides the overlay in; once it covers the screen, BeginLoadingInterfaceProcess destroys
	/// _interfaceToDestroy and instantiates the Screens prefab named after screen.
	/// </summary>
	public void LoadNewInterface(InterfacesName screen, GameObject _interfaceToDestroy, bool autotransition = true)
	{
		Debug.Log("1 LoadNewInterface"+screen);
		loadingAnimation.StartInterfaceTransition();
		interfaceToLoad = screen;
		interfaceToDestroy = _interfaceToDestroy;

		continueTransition = autotransition;
		loadingAnimation.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
	}
	
	public void LoadNewScene(SceneNames scene, bool autoTransition = true)
	{
		isLoading = true;
		// Blocks input on the main canvas while the scene change runs; the canvas found after the
		// load is picked up by ReinitializeEveryScene.
		GameController.current.GetCanvas().GetComponent<CanvasGroup>().interactable = false;
		currentInterface.Disable();
		loadingAnimation.StartInterfaceTransition();
		// Game maps to a numbered level scene, e.g. currentLevel 3 gives "Level_3"; any other
		// value loads the scene named like the enum member, and only those update currentScene.
		if(scene != SceneNames.Game) 
		{
			currentScene = scene;
			levelToLoad = scene.ToString();
		}else
			levelToLoad = "Level_"+saveController.currentLevel;
		continueTransition = autoTransition;
		loadingAnimation.onPositiveTransitionDone += BeginLoadingLevelProcess;
	}
	public void LoadInterfaceInNewScene(SceneNames scene, InterfacesName screen, bool autotransition = true)
	{
		loadingAnimation.StartInterfaceTransition();
		currentScene = scene;
		Debug.Log(levelToLoad);
		levelToLoad = scene.ToString();
		interfaceToLoad = screen;
		continueTransition = autotransition;
		loadInterface = true;
		loadingAnimation.onPositiveTransitionDone += BeginLoadingLevelProcess;
	}
	
	public void LoadPopup(PopupNames popUp, GameObject lastInterface)
	{
		// Loads the prefab from Resources/Popups by the enum name; GenericPopup then positions,
		// sizes and animates it from its own Start.
		GameObject newInterf=	Instantiate(Resources.Load("Popups/" + popUp)) as GameObject;
		newInterf.name = popUp.ToString();
		Transform canvasTransform = GameController.current.GetCanvas().transform;

		newInterf.GetComponent<GenericPopup>().SetLastInterf(lastInterface);		
		// Parented with world position kept; GenericPopup's initializer resets its scale and
		// position afterwards.
		newInterf.transform.SetParent(canvasTransform);
	}
	#endregion


	#region interface load processes
	private void BeginLoadingInterfaceProcess()
	{
		// Removes itself so the next slide-in does not rerun it; when reached through
		// ContinueLevelTransition it was never subscribed, and removing an absent handler is a
		// no-op.
		loadingAnimation.onPositiveTransitionDone -= BeginLoadingInterfaceProcess;
		Destroy( interfaceToDestroy );

		// Resources path is Screens/ plus the enum name, and the instance is renamed to drop
		// Unity's (Clone) suffix.
		currentLoadingInterface = 	Instantiate(Resources.Load("Screens/" + interfaceToLoad)) as GameObject;
		currentLoadingInterface.name = interfaceToLoad.ToString();

		
		if(continueTransition)
			ContinueInterfaceTransition();
		else 
			TriggerMiddleTransitionReachedEvent();
	}

	private void ContinueInterfaceTransition()
	{	
		loadingAnimation.ContinueInterfaceTransition();
		// One-shot: LoadingInterfaceComplete removes itself when the slide-out ends.
		loadingAnimation.onNegativeTransitionDone += LoadingInterfaceComplete;
	}

	private void LoadingInterfaceComplete()
	{
		isLoading = false;
		Debug.Log("5 LoadingInterfaceComplete");
		loadingAnimation.onNegativeTransitionDone -= LoadingInterfaceComplete;

		// Runs after the old interface was destroyed, so assets only it used can be released.
		Resources.UnloadUnusedAssets();
		Debug.Log("-----------------------------------------------------------------");
		TriggerInterfaceWasLoadedEvent(interfaceToLoad);
	}
	#endregion

	#region level load process
	private void BeginLoadingLevelProcess()
	{	
		// Resets time scale so the new scene does not start paused or slowed.
		Time.timeScale = 1;
		Handheld.StartActivityIndicator();
		// Synchronous load; OnLevelWasLoaded below continues the flow.
		Application.LoadLevel (levelToLoad);
		loadingAnimation.onPositiveTransitionDone -= BeginLoadingLevelProcess;
	}

	/// <summary>
	/// Unity message sent after a scene load; this component lives on the GameController object,
	/// which is kept across loads, so it receives it.
	/// </summary>
	void OnLevelWasLoaded(int iLevel)
	{
		isLoading = false;
		Handheld.StopActivityIndicator();
		GameController.current.ReinitializeEveryScene();
		
		if(continueTransition)
			ContinueLevelTransition();
		else 
			TriggerMiddleTransitionReachedEvent();
	}

	/// <summary>
	/// Public so a listener of onMiddleTransitionReached can resume a paused scene load.
	/// </summary>
	public void ContinueLevelTransition()
	{
		if(loadInterface){
			loadInterface = false;
			BeginLoadingInterfaceProcess();
			// With continueTransition set, BeginLoadingInterfaceProcess has already subscribed
			// LoadingInterfaceComplete, which ends the load on slide-out.
			if(!continueTransition)
				loadingAnimation.onNegativeTransitionDone += LoadingLevelComplete;
		}else{
			loadingAnimation.ContinueInterfaceTransition();
			loadingAnimation.onNegativeTransitionDone += LoadingLevelComplete;
		}

	}

	/// <summary>
	/// Passes whatever interfaceToLoad holds from the latest interface request, which after a plain
	/// LoadNewScene is an earlier value.
	/// </summary>
	private void LoadingLevelComplete()
	{
		isLoading = false;
		loadingAnimation.onNegativeTransitionDone -= LoadingLevelComplete;
		Resources.UnloadUnusedAssets();
		TriggerInterfaceWasLoadedEvent(interfaceToLoad);
	}

	#endregion
}
