/*
 * Base class for popups opened by AssetsController.LoadPopup: after the frame ends it sizes itself
 * to the canvas, places itself one canvas height up and tweens into place, then enables its
 * buttons. Closing tweens it away, destroys it and raises onPopupWasClosed with the interface that
 * opened it. That lets the opening interface take input again.
 */
using UnityEngine;
using System.Collections;

public abstract class GenericPopup : MonoBehaviour {
	
	protected AssetsController assetsController;
	private ButtonsController buttonsController;
	private TweenController tween;
	private GameObject lastInterface;
	private RectTransform rectTransform;
	private RectTransform canvas;
	//used to set on tweens
	private float timeForTween = .4f; 

	// Public
	public virtual void Start()
	{
		
		StartCoroutine(Initialize());
	}
	
	private IEnumerator Initialize()
	{	
		yield return new WaitForEndOfFrame();
		tween = GameController.current.GetTweenController();
		buttonsController = GameController.current.GetButtonsController();
		assetsController = GameController.current.GetAssetsController();
		
		rectTransform = transform as RectTransform;
		canvas = GameController.current.GetCanvas().transform as RectTransform;
		// Undoes scale changes from being parented with world position kept.
		rectTransform.localScale = Vector3.one;
		SetPositionOfPopup();
		SetSize( new Vector2(canvas.rect.width, canvas.rect.height) );

		// EnablePopup is named as the method to run when the move ends, so clicks reach
		// PerformClickActions only after the slide.
		tween.MakeTween(MoveTween.MoveTo, gameObject, 0, 0, 0, timeForTween, iTween.EaseType.easeOutCubic , true, "EnablePopup", gameObject, 0,  string.Empty);
	}
	
	private void SetSize(Vector2 newSize)
	{
		Vector2 oldSize = rectTransform.rect.size;
		Vector2 deltaSize = newSize - oldSize;
		// Grows or shrinks around the pivot: with pivot (0.5,0.5), size 400x300 and target
		// 800x600, delta is (400,300), offsetMin moves by (-200,-150) and offsetMax by (200,150).
		rectTransform.offsetMin = rectTransform.offsetMin - new Vector2(deltaSize.x * rectTransform.pivot.x, deltaSize.y * rectTransform.pivot.y);
		rectTransform.offsetMax = rectTransform.offsetMax + new Vector2(deltaSize.x * (1f - rectTransform.pivot.x), deltaSize.y * (1f - rectTransform.pivot.y));
	}
	
	public virtual void SetPositionOfPopup()
	{
		// Starts one canvas height above the center, out of view before the slide in.
		rectTransform.localPosition = new Vector3(0, canvas.rect.height, 0);
	}
	private void UpdatePivot(Vector2 newPos)
	{
		rectTransform.pivot = newPos;
	}
	public void SetLastInterf(GameObject _parent)
	{
		lastInterface =  _parent;
	}
	public virtual void EnablePopup()
	{
		buttonsController.onButtonDown	 += PerformClickActions;
		this.transform.GetComponent<CanvasGroup>().interactable =  true;
	}
	public virtual void DisablePopup()
	{
		buttonsController.onButtonDown	 -= PerformClickActions;
		this.transform.GetComponent<CanvasGroup>().interactable = false;
	}
	private void OnDestroy()
	{
		DisablePopup();
	}
	public virtual void PerformClickActions(GameObject button)
	{
		Debug.Log(button.name);
	}
	
	public virtual void ClosePopup()
	{		
		// With a Vignette child, the backdrop images fade out and only the second child slides
		// away; otherwise the whole popup slides.
		if(transform.Find("Vignette"))
		{	
			GameObject vignette     = transform.Find("Vignette").gameObject;
			vignette.GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0,timeForTween,false);
			GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0,timeForTween,false);
			tween.MakeTween(MoveTween.MoveTo, transform.GetChild(1).gameObject, 1, canvas.rect.height, 0, timeForTween, iTween.EaseType.easeInCubic , true, "DestroyPopup", gameObject, 0,  string.Empty);
		}else
			tween.MakeTween(MoveTween.MoveTo, rectTransform.gameObject, 0, canvas.rect.height, 0, timeForTween, iTween.EaseType.easeInCubic , true, "DestroyPopup", gameObject, 0,  string.Empty);
	}
	private void DestroyPopup()
	{
		// Destroy takes effect at the end of the frame, so the event below still runs and carries
		// lastInterface.
		Destroy(gameObject);
		assetsController.TriggerPopupWasClosedEvent(lastInterface);
	}
}
