/*
 * Base class for screens: on Start it fetches the shared controllers, subscribes to
 * AssetsController's load and popup-close events and registers itself as
 * AssetsController.currentInterface. The first onInterfaceWasLoaded enables its buttons. Opening a
 * popup disables them, and the closing popup's onPopupWasClosed re-enables them when it names this
 * screen. While enabled, each ButtonsController.onButtonDown is routed to PerformClickActions,
 * which subclasses override.
 */
using UnityEngine;
using System.Collections;

public abstract class GenericInterfaceController : MonoBehaviour {

	// Attributes
	protected AssetsController assetsController;
	protected bool viewIsEnabled;
	private bool allWasLoaded;
	private ButtonsController buttonsController;

	// Public
	public virtual void Start()
	{	
		StartCoroutine (InitializeGenericInterfaceController());
	}

	public virtual IEnumerator InitializeGenericInterfaceController()
	{
		buttonsController = GameController.current.GetButtonsController();
		assetsController = GameController.current.GetAssetsController();
		// GameController's getters create a missing controller, so these loops normally exit at
		// once; otherwise they retry once per frame.
		while (buttonsController == null)
		{
			buttonsController = GameController.current.GetButtonsController();
			if(buttonsController == null)
			{
				buttonsController = GameController.current.GetButtonsController();
				yield return null;
			}
		}
		while (assetsController == null)
		{
			assetsController = GameController.current.GetAssetsController();
			if(assetsController == null)
			{
				assetsController = GameController.current.GetAssetsController();
				yield return null;
			}
		}
		
		assetsController.onInterfaceWasLoaded += AllWasLoaded;
		assetsController.onPopupWasClosed += EnableInterface;
		AssetsController.currentInterface = this;
	}
	public void Enable()
	{
		EnableInterface (gameObject);
	}
	private void EnableInterface(GameObject lastInterface)
	{
		Debug.Log(lastInterface + " "+ gameObject);
		// Every screen receives each popup-close event; only the one whose GameObject opened the
		// popup reacts.
		if(lastInterface == gameObject){
			EnableButtons();
		}
	}
	public void DisableInterface()
	{
		DisableButtons();
	}
	private void AllWasLoaded(InterfacesName currentScreen)
	{
		// One-shot: later loads do not re-enable buttons through this handler.
		assetsController.onInterfaceWasLoaded -= AllWasLoaded;
		EnableButtons();
	}
	public virtual void EnableButtons()
	{
		// viewIsEnabled keeps the handler from being added twice; the GameObject needs a
		// CanvasGroup.
		if(!viewIsEnabled)
		{
			this.transform.GetComponent<CanvasGroup>().interactable =  true;
			buttonsController.onButtonDown	 += PerformClickActions;
			viewIsEnabled = true;
		} 
	}
	
	public void Disable()
	{
		DisableButtons();
	}
	public virtual void DisableButtons()
	{
		if(viewIsEnabled)
		{
			buttonsController.onButtonDown	 -= PerformClickActions;
			this.transform.GetComponent<CanvasGroup>().interactable =  false;
			viewIsEnabled = false;
		}
	}
	public virtual void OnDestroy()
	{
		// Assumes initialization already set assetsController.
		assetsController.onInterfaceWasLoaded -= AllWasLoaded;
		assetsController.onPopupWasClosed -= EnableInterface;
		DisableInterface();
	}
	
	public virtual void PerformClickActions(GameObject button)
	{}
	
	public virtual void LoadNewInterface(InterfacesName screen, GameObject interfaceToDestroy, bool autotransition = true)
	{
		assetsController.LoadNewInterface(screen,interfaceToDestroy, autotransition);
	}
	public virtual void LoadNewScene(SceneNames scene, bool autotransition = true)
	{
		assetsController.LoadNewScene(scene, autotransition);
	}
	public virtual void LoadInterfaceInNewScene(SceneNames scene, InterfacesName screen, bool autotransition = true)
	{
		assetsController.LoadInterfaceInNewScene(scene, screen, autotransition);
	}
	
	public virtual void LoadPopup(PopupNames popUp)
	{
		// Buttons stay off until the popup's close event names this GameObject.
		DisableButtons();
		assetsController.LoadPopup(popUp, gameObject);
	}
}
