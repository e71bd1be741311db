/*
 * Wraps iTween's hashtable API so callers pass plain arguments. Each method fills a Hashtable of
 * iTween keys, picks the iTween call from a string name, and returns true when the name matched.
 * Unknown names fall back to MoveTo or ColorTo and return false, while CustomFadeType starts
 * nothing. Callbacks go to onCompleteTarget if given, otherwise to this object, whose
 * OnCompleteTween is empty. Only CustomTweenType follows Time.timeScale; the others set
 * ignoretimescale and keep running when time is scaled to zero.
 */
using UnityEngine;
using System.Collections;

public class CustomTween: MonoBehaviour {

	/// <summary>
	/// Adds a loop type, pingPong by default, so the object swings back and forth instead of
	/// stopping. OnCompleteMethod and onCompleteTarget come before isLocal here, unlike the order
	/// in CustomTweenType.
	/// </summary>
	internal bool CustomPingPongTweenType(string tweenType = "MoveTo", GameObject objToTween = null, float customX = 1, float customY = 1, float customZ = 0.01f, float customTime = 1, iTween.EaseType easeType = iTween.EaseType.linear, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, bool isLocal = false, iTween.LoopType loopType = iTween.LoopType.pingPong)
	{
		
		Hashtable tweenValues = new Hashtable();

		tweenValues.Add("x", customX);
		tweenValues.Add("y", customY);
		tweenValues.Add("z", customZ);
		tweenValues.Add("time", customTime);
		tweenValues.Add("ignoretimescale", true);
		tweenValues.Add("easetype", easeType);
		tweenValues.Add("islocal", isLocal);
		tweenValues.Add("looptype", loopType);
		tweenValues.Add("oncomplete", OnCompleteMethod);

		if (onCompleteTarget == null) {
			tweenValues.Add ("oncompletetarget", this.gameObject);
		} else {
			tweenValues.Add ("oncompletetarget", onCompleteTarget);
		}

		switch (tweenType) 
		{
			case "MoveTo":
				iTween.MoveTo(objToTween, tweenValues);
				return true;
			case "ScaleTo":
				iTween.ScaleTo(objToTween, tweenValues);
				return true;
			case "MoveFrom":
				iTween.MoveFrom(objToTween, tweenValues);
				return true;
			case "ScaleFrom":
				iTween.ScaleFrom(objToTween, tweenValues);
				return true;
			case "RotateTo":
				iTween.RotateTo(objToTween, tweenValues);
				return true;
			case "RotateFrom":
				iTween.RotateFrom(objToTween, tweenValues);
				return true;
			case "RotateBy":
				iTween.RotateBy(objToTween, tweenValues);
				return true;
			default:
				// Unknown names still start a MoveTo with the same values; the false return is the
				// only sign the name was not recognised.
				iTween.MoveTo(objToTween, tweenValues);
				return false;

		}
	}

	/// <summary>
	/// Positional order matters: callers pass isLocal before the callback name and target, as
	/// CarController does with false, a method name and its own gameObject.
	/// </summary>
	internal bool CustomTweenType(string tweenType = "MoveTo", GameObject objToTween = null, float customX = 1, float customY = 1, float customZ = 0.01f, float customTime = 1, iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0, string customTweenName = "")
	{

		Hashtable tweenValues = new Hashtable();

		tweenValues.Add("x", customX);
		tweenValues.Add("y", customY);
		tweenValues.Add("z", customZ);
		tweenValues.Add("time", customTime);
		tweenValues.Add("ignoretimescale", false);
		// delay postpones the start by that many seconds, and name lets iTween address this tween
		// later.
		tweenValues.Add("delay", customTweenDelay);
		tweenValues.Add("name", customTweenName);
		tweenValues.Add("easetype",easeType);
		tweenValues.Add("islocal", isLocal);
		tweenValues.Add("oncomplete", OnCompleteMethod);

		if (onCompleteTarget == null) {
			tweenValues.Add ("oncompletetarget", this.gameObject);
		} else {
			tweenValues.Add ("oncompletetarget", onCompleteTarget);
		}

		switch (tweenType) 
		{
			case "MoveTo":                
				iTween.MoveTo(objToTween, tweenValues);
				return true;
			case "ScaleTo":
				iTween.ScaleTo(objToTween, tweenValues);
				return true;
			case "MoveFrom":
				iTween.MoveFrom(objToTween, tweenValues);
				return true;
			case "ScaleFrom":
				iTween.ScaleFrom(objToTween, tweenValues);
				return true;
			case "RotateTo":
				iTween.RotateTo(objToTween, tweenValues);
				return true;
			case "RotateFrom":
				iTween.RotateFrom(objToTween, tweenValues);
				return true;
			case "RotateBy":
				iTween.RotateBy(objToTween, tweenValues);
				return true;
			default:
				iTween.MoveTo(objToTween, tweenValues);
				return false;

		}
	}

	/// <summary>
	/// A single point goes under position, and more go under path, which makes iTween move through
	/// every point in order; callbacks always go to this object.
	/// </summary>
	internal void CustomMoveTo(Vector3[] customPath, GameObject objToTween = null, float customTime = 1, string easeType = "linear", string OnCompleteMethod = "OnCompleteTween")
	{

		Hashtable tweenValues = new Hashtable();

		if (customPath.Length == 1) {
			tweenValues.Add ("position", customPath[0]);
		} else {
			tweenValues.Add ("path", customPath);
		}

		tweenValues.Add("time", customTime);
		tweenValues.Add("ignoretimescale", true);
		// Ease type is passed as a name string here, which iTween accepts as well as the enum.
		tweenValues.Add("easetype", easeType);
		tweenValues.Add("oncomplete", OnCompleteMethod);
		tweenValues.Add("oncompletetarget", this.gameObject);

		iTween.MoveTo(objToTween, tweenValues);

	}

	/// <summary>
	/// Fades alpha to customAlpha with FadeTo, or from customAlpha back to the current value with
	/// FadeFrom; any other name starts nothing and returns false.
	/// </summary>
	internal bool CustomFadeType(string tweenType = "FadeTo", GameObject objToTween = null, float customAlpha = 1, float customTime = 1, string easeType = "linear", string OnCompleteMethod = "OnCompleteTween", float customTweenDelay = 0, string customTweenName = "")
	{

		Hashtable tweenValues = new Hashtable();

		tweenValues.Add("alpha", customAlpha);
		tweenValues.Add("time", customTime);
		tweenValues.Add("ignoretimescale", true);
		tweenValues.Add("delay", customTweenDelay);
		tweenValues.Add("name", customTweenName);
		tweenValues.Add("easetype", easeType);
		tweenValues.Add("oncomplete", OnCompleteMethod);
		tweenValues.Add("oncompletetarget", this.gameObject);

		switch (tweenType) 
		{
			case "FadeTo":
				iTween.FadeTo(objToTween, tweenValues);
				return true;
			case "FadeFrom":
				iTween.FadeFrom(objToTween, tweenValues);
				return true;
			default:
				return false;

		}
	}

	/// <summary>
	/// Always waits a fixed 0.05 s before starting; the colour comes first because it has no
	/// default.
	/// </summary>
	internal bool CustomColorTween(Color customColor, string tweenType = "ColorTo", GameObject objToTween = null, float customTime = 1, string easeType = "linear", string OnCompleteMethod = "OnCompleteColorTween", string name = "")
	{
		Hashtable tweenValues = new Hashtable();

		tweenValues.Add("color", customColor);
		tweenValues.Add("time", customTime);
		tweenValues.Add("delay", 0.05f);
		tweenValues.Add("ignoretimescale", true);
		tweenValues.Add("easetype", easeType);
		tweenValues.Add("oncomplete", OnCompleteMethod);
		tweenValues.Add("oncompletetarget", this.gameObject);
		tweenValues.Add("name", name);

		switch (tweenType) 
		{
			case "ColorTo":
				iTween.ColorTo(objToTween, tweenValues);
				return true;
			case "ColorFrom":
				iTween.ColorFrom(objToTween, tweenValues);
				return true;
			default:
				iTween.ColorTo(objToTween, tweenValues);
				return false;

		}
	}

	/// <summary>
	/// Default callback for every helper, so tweens started without a callback of their own still
	/// have a method to call.
	/// </summary>
	void OnCompleteTween()
	{
	}
}
