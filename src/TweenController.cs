/*
 * Wraps iTween calls. Each MakeTween overload packs its arguments into the Hashtable keys iTween
 * reads and dispatches on an enum to the matching iTween function. Every tween ignores
 * Time.timeScale, so it runs while the game is paused. On completion, iTween sends the named
 * method to a target that defaults to this object. ValueTo runs a Vector2 interpolation on the
 * given object, with onupdate as its per-step callback.
 */
using UnityEngine;
using System.Collections;

public class TweenController : MonoBehaviour
{
	
	public TweenController()
	{

	}
	
	/// <summary>
	/// Color overload. An enum value outside ColorTo and ColorFrom still runs ColorTo and also logs
	/// an error.
	/// </summary>
	public void MakeTween(Color customColor, ColorTween tweenType, GameObject objToTween = null, float customTime = 1f, string easeType = "linear", string OnCompleteMethod = "OnCompleteColorTween", string name = "")
	{
		Debug.Log("1");
		Debug.Log(customTime);
		Hashtable hash = new Hashtable();
		hash.Add("color", customColor);
		hash.Add("time", customTime);
		// Color tweens always wait a fixed 0.05 s, whereas the fade and move overloads take their
		// delay as a parameter.
		hash.Add("delay", 0.05f);
		hash.Add("ignoretimescale", true);
		hash.Add("easetype", easeType);
		hash.Add("oncomplete", OnCompleteMethod);
		// The completion callback is sent to this object, so OnCompleteMethod must be a method
		// on TweenController.
		hash.Add("oncompletetarget", gameObject);
		hash.Add("name", name);

		switch(tweenType)
		{

		case (ColorTween.ColorTo):
			iTween.ColorTo(objToTween, hash);
			break;
			
		case (ColorTween.ColorFrom):
			iTween.ColorFrom(objToTween, hash);
			break;

		default:
			iTween.ColorTo(objToTween, hash);
			Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
			break;
		}
	}

	/// <summary>
	/// Fade overload. customAlpha is the end value for FadeTo and the start value for FadeFrom.
	/// </summary>
	public void MakeTween(FadeTween tweenType, GameObject objToTween, float customAlpha = 1f, float customTime = 1f, string easeType = "linear", string OnCompleteMethod = "OnCompleteTween", float customTweenDelay = 0f, string customTweenName = "")
	{
		Debug.Log("2");
		Debug.Log(customTime);
		Hashtable hash = new Hashtable();
		hash.Add("alpha", customAlpha);
		hash.Add("time", customTime);
		hash.Add("ignoretimescale", true);
		hash.Add("delay", customTweenDelay);
		hash.Add("name", customTweenName);
		hash.Add("easetype", easeType);
		hash.Add("oncomplete", OnCompleteMethod);
		hash.Add("oncompletetarget", gameObject);

		switch(tweenType)
		{
		case (FadeTween.FadeTo):
			iTween.FadeTo(objToTween, hash);
			break;
			
		case (FadeTween.FadeFrom):
			iTween.FadeFrom(objToTween, hash);
			break;
			
		// Unlike the color and move overloads, an unknown value here starts no tween and only logs
		// the error.
		default:
			Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
			break;
		}
	}
	
	/// <summary>
	/// The same x/y/z values mean position, scale or rotation depending on tweenType;
	/// onCompleteTarget falls back to this object.
	/// </summary>
	public void MakeTween( MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f, float customTime = 1f, iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false,  string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "")
	{
		Hashtable hash = new Hashtable();
		hash.Add("x", customX);
		hash.Add("y", customY);
		hash.Add("z", customZ);
		hash.Add("time", customTime);
		hash.Add("ignoretimescale", true);
		hash.Add("delay", customTweenDelay);
		hash.Add("name", customTweenName);
		// Passed as the EaseType enum, whereas the other overloads pass a name string.
		hash.Add("easetype", easeType);
		// For the move and rotate calls, islocal switches from world space to values relative to
		// the parent.
		hash.Add("islocal", isLocal);
		hash.Add("oncomplete", OnCompleteMethod);
		if(onCompleteTarget == null)
		{
			hash.Add("oncompletetarget", gameObject);
		}
		else
		{
			hash.Add("oncompletetarget", onCompleteTarget);
		}
		switch(tweenType)
		{
		case (MoveTween.MoveTo):
			iTween.MoveTo(objToTween, hash);
			break;

		case (MoveTween.ScaleTo):
			iTween.ScaleTo(objToTween, hash);
			break;

		case (MoveTween.MoveFrom):
			iTween.MoveFrom(objToTween, hash);
			break;

		case (MoveTween.ScaleFrom):
			iTween.ScaleFrom(objToTween, hash);
			break;

		case (MoveTween.RotateTo):
			iTween.RotateTo (objToTween, hash);
			break;

		case (MoveTween.RotateFrom):
			iTween.RotateFrom (objToTween, hash);
			break;

		// iTween's RotateBy treats x, y and z as fractions of a full turn, so customY 0.5 rotates
		// 180 degrees around y.
		case (MoveTween.RotateBy):
			iTween.RotateBy (objToTween, hash);
			break;
		               
		default:
			iTween.MoveTo(objToTween, hash);
			Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
			break;
		}
	}

	/// <summary>
	/// Interpolates from the from vector to the to vector over time seconds of unscaled time. No
	/// oncomplete is set, so OnCompleteTween is never called for this tween.
	/// </summary>
	public void ValueTo(Vector2 from, Vector2 to, float time, string onupdate, GameObject onUpdateTarget )
	{
		Hashtable hash = new Hashtable();
		hash.Add("from", from);
		hash.Add("to", to);
		hash.Add("time", time);
		hash.Add("onupdate", onupdate);
		hash.Add("onstarttarget", onUpdateTarget);
		hash.Add("ignoretimescale", true);
		iTween.ValueTo(onUpdateTarget, hash);
	}


	/// <summary>
	/// This is the default completion method for the fade and move overloads. iTween calls it by
	/// name through oncomplete, so renaming it breaks every caller that relies on the default.
	/// </summary>
	public void OnCompleteTween()
	{
		Debug.Log("Tween Complete");
	}
}
