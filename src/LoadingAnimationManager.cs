/*
 * Drives the overlay that covers the screen during loads. StartInterfaceTransition creates a fresh
 * loading prefab above the view and tweens it in, raising onPositiveTransitionDone when it
 * arrives. ContinueInterfaceTransition tweens it down and out after a 0.1 s delay, raises
 * onNegativeTransitionDone and destroys it.
 */
using UnityEngine;


public class LoadingAnimationManager : MonoBehaviour {
	private TweenController tween;
	//loading prefab
	private GameObject loadingPrefab;

	//measurements
	private float textureDimensionX;
	private float textureDimensionY;
	private float timeForTween = .4f; //used to set on tweens
	private iTween.EaseType easeAppearing = iTween.EaseType.easeOutCubic;
	private iTween.EaseType easeDisappearing = iTween.EaseType.easeInCubic;
	
	#region listeners
	public event PositiveTransitionDone onPositiveTransitionDone;
	public void TriggerPositiveTransitionDoneEvent()
	{
		if(onPositiveTransitionDone != null)
			onPositiveTransitionDone();
	}
	
	public event NegativeTransitionDone onNegativeTransitionDone;
	public void TriggerNegativeTransitionDoneEvent()
	{
		if(onNegativeTransitionDone != null)
			onNegativeTransitionDone();
	}
	#endregion
	
	public void LoadPrefab(){
		tween = GameController.current.GetTweenController();
		loadingPrefab = Instantiate(Resources.Load("Loading/LoadingInterface")) as GameObject;
		RectTransform prefabRect = loadingPrefab.GetComponent<RectTransform>();
		Rect canvasRect = GameController.current.GetCanvas().pixelRect;
		prefabRect.SetParent(GameController.current.GetLoadingCanvas().transform, false);
		//again a jump without any reason
		prefabRect.localPosition = new Vector3(0,canvasRect.height * 1.5f, 0);

		// Half the main canvas pixel size, e.g. 1080x1920 gives 540 and 960, so the slide-in
		// targets (540, 960) and the slide-out (540, -960).
		textureDimensionX = canvasRect.width * .5f;
		textureDimensionY = canvasRect.height * .5f;

		prefabRect.localPosition = new Vector3(0,textureDimensionY * 2, 0);

		// MakePositiveTransition is named as the method run on this object when the tween ends.
		tween.MakeTween(MoveTween.MoveTo, loadingPrefab, textureDimensionX, textureDimensionY, 0, timeForTween, easeAppearing , false, "MakePositiveTransition", gameObject, 0,  string.Empty);
	}
	
	public void StartInterfaceTransition()
	{
		LoadPrefab();
	}
	
	private void GetFinalPositionTween()
	{
		// Without a prefab no tween starts and onNegativeTransitionDone is not raised.
		if(!loadingPrefab)
			return;
		tween.MakeTween(MoveTween.MoveTo, loadingPrefab, textureDimensionX, -textureDimensionY, 0, timeForTween, easeDisappearing , false, "MakeNegativeTransition", gameObject, 0,  string.Empty);
	}
	
	public void ContinueInterfaceTransition()
	{
		Invoke("GetFinalPositionTween",0.1f);
	}

	// Private
	private void MakePositiveTransition()
	{
		TriggerPositiveTransitionDoneEvent();
	}
	
	private void MakeNegativeTransition()
	{
		TriggerNegativeTransitionDoneEvent();
		// Subscribers run before the overlay is destroyed.
		Destroy( loadingPrefab );
	}
	
}
