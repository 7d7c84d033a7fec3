/*
 * Tween contract built on iTween types: MoveTween lists move, scale and rotate kinds, and the
 * interface offers time-based and speed-based transform tweens, alpha fades, color tweens and
 * value interpolation reported to a named update method on a target object.
 */
using UnityEngine;

public enum MoveTween
	{
		MoveTo,ScaleTo,MoveFrom,ScaleFrom,RotateTo,RotateFrom,RotateBy
	}

	public interface ITweenAnimation {
	/// <summary>
	/// Time-based transform tween; by default linear, in world space, with no delay, ignoring time
	/// scale, and naming OnCompleteTween as its completion method.
	/// </summary>
	void MakeTween(MoveTween tweenType,GameObject objToTween, float customX=1,float customY=1, float customZ=1, float customTime=1,iTween.EaseType easeType =iTween.EaseType.linear,bool isLocal=false, string OnCompleteMethod="OnCompleteTween",GameObject onCompleteTarget=null, float customTweenDelay=0, string customTweenName="", bool ignoreTimeScale=true);
	void MakeTween(FadeTween tweenType,GameObject objToTween, float customAlpha=1, float customTime=1, string easeType="linear",string OnCompleteMethod="OnCompleteTween",GameObject onCompleteTarget=null, float customTweenDelay=0,string customTweenName="", bool ignoreTimeScale=true);
	/// <summary>
	/// Color tweens instead default to OnCompleteColorTween as their completion method.
	/// </summary>
	void MakeTween(Color customColor,ColorTween tweenType,GameObject objToTween=null,float customTime=1,string easeType="linear",string OnCompleteMethod="OnCompleteColorTween",string name="", bool ignoreTimeScale=true);
	/// <summary>
	/// Like the time-based overload but driven by speed, and without an ignoreTimeScale parameter.
	/// </summary>
	void MakeTweenWithSpeed(MoveTween tweenType,GameObject objToTween, float customX=1,float customY=1, float customZ=1, float customSpeed=1,iTween.EaseType easeType =iTween.EaseType.linear,bool isLocal=false, string OnCompleteMethod="OnCompleteTween",GameObject onCompleteTarget=null, float customTweenDelay=0, string customTweenName="");
	void OnCompleteTween();
	void ValueTo(Vector2 from, Vector2 to,float time,string onupdate,GameObject onUpdateTarget);
	void ValueTo(float from, float to,float time,string onupdate,GameObject onUpdateTarget);
}
