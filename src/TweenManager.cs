/*
 * Wraps iTween: each method puts its parameters into the Hashtable of named arguments that iTween
 * reads, then calls the iTween function chosen by the enum value. The color, fade and move
 * overloads take a duration, MakeTweenWithSpeed takes a speed, and the ValueTo overloads feed
 * interpolated values to a callback. Completion callbacks are given by method name and sent to a
 * GameObject, which is the tweened object unless another one is given.
 */
using UnityEngine;
using System.Collections;

public class TweenManager : ITweenAnimation
{
    public TweenManager()
    {
    }

    /// <summary>
    /// The start delay is fixed at 0.05 seconds, and the completion method always goes to
    /// objToTween.
    /// </summary>
    public void MakeTween( Color customColor, ColorTween tweenType, GameObject objToTween = null, float customTime = 1f, string easeType = "linear", string OnCompleteMethod = "OnCompleteColorTween", string name = "", bool ignoreTimeScale = true)
    {
        Debug.Log("1");
        Debug.Log(customTime);

        // Hashtable.Add throws on a duplicate key, so each key can be added only once per call.
        Hashtable hashtable = new Hashtable();

        // ColorTo moves the color toward this value; ColorFrom jumps to it and returns to the
        // object's current color.
        hashtable.Add("color", customColor);
        hashtable.Add("time", customTime);
        hashtable.Add("delay", 0.05f);
        hashtable.Add("ignoretimescale", ignoreTimeScale);
        hashtable.Add("easetype", easeType);
        hashtable.Add("oncomplete", OnCompleteMethod);
        // The tweened object receives the completion method.
        hashtable.Add("oncompletetarget", objToTween);
        hashtable.Add("name", name);

            switch (tweenType)
            {
                case ColorTween.ColorTo:
                    iTween.ColorTo(objToTween,hashtable);
                    break;
                case ColorTween.ColorFrom:
                        iTween.ColorFrom(objToTween, hashtable);
                    break;
                // An unknown value still runs ColorTo before logging, so the object changes color
                // either way.
                default:
                        iTween.ColorTo(objToTween, hashtable);
                        Debug.LogError("tweenType " + tweenType + " does not exist");
                    break;
            } 
    }


    /// <summary>
    /// Unlike the color overload, the caller can set the start delay and the completion target.
    /// </summary>
    public void MakeTween(FadeTween tweenType, GameObject objToTween, float customAlpha = 1f, float customTime = 1f, string easeType = "linear", string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "", bool ignoreTimeScale = true)
    {
        Hashtable hashtable = new Hashtable();

        // The alpha that FadeTo reaches, or the alpha that FadeFrom starts at before returning to
        // the current one.
        hashtable.Add("alpha", customAlpha);
        hashtable.Add("time", customTime);
        hashtable.Add("ignoretimescale", ignoreTimeScale);
        hashtable.Add("delay", customTweenDelay);
        hashtable.Add("name", customTweenName);
        hashtable.Add("easetype", easeType);
        hashtable.Add("oncomplete", OnCompleteMethod);
        // With no target given, the tweened object receives the completion method, as in the move
        // overloads.
        hashtable.Add("oncompletetarget", onCompleteTarget != null ? onCompleteTarget : objToTween); 

        switch (tweenType)
        {
            case FadeTween.FadeTo:
                iTween.FadeTo(objToTween, hashtable);
                break;
            case FadeTween.FadeFrom:
                iTween.FadeFrom(objToTween, hashtable);
                break;
            // Here an unknown value only logs and starts no tween.
            default:
                Debug.LogError("tweenType " + tweenType + " does not exist");
                break;
        }
    }

    /// <summary>
    /// customX, customY and customZ become a position, scale or rotation depending on tweenType,
    /// and isLocal applies them in local space. Each defaults to 1, so a caller that sets only x
    /// still sends y and z as 1.
    /// </summary>
    public void MakeTween(MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f, 
        float customTime = 1f, iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false, 
        string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "", bool ignoreTimeScale = true)
    {
        Hashtable hashtable = new Hashtable();

        hashtable.Add("x", customX);
        hashtable.Add("y", customY);
        hashtable.Add("z", customZ);
        hashtable.Add("time", customTime);
        hashtable.Add("ignoretimescale", ignoreTimeScale);
        hashtable.Add("delay", customTweenDelay);
        hashtable.Add("name", customTweenName);
        // The ease is passed as the iTween enum here, while the color and fade overloads pass its
        // name as a string.
        hashtable.Add("easetype", easeType);
        hashtable.Add("islocal", isLocal);
        hashtable.Add("oncomplete", OnCompleteMethod);
        if (onCompleteTarget == null)
        {

            hashtable.Add("oncompletetarget", objToTween);
        }
        else
        {
            hashtable.Add("oncompletetarget", onCompleteTarget);
        }   

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, hashtable);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, hashtable);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, hashtable);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, hashtable);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, hashtable);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, hashtable);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, hashtable);
                break;
            // An unknown value falls back to MoveTo before logging.
            default:
                iTween.MoveTo(objToTween, hashtable);
                Debug.LogError("tweenType " + tweenType + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Same dispatch as MakeTween, but iTween works out the duration from the speed.
    /// ignoretimescale is always true, so these tweens run even when Time.timeScale is 0.
    /// </summary>
    public void MakeTweenWithSpeed(MoveTween tweenType, GameObject objToTween, float customX = 1f, float customY = 1f, float customZ = 1f,
        float customSpeed = 1f, iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false,
        string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0f, string customTweenName = "")
    {
        Hashtable hashtable = new Hashtable();

        hashtable.Add("x", customX);
        hashtable.Add("y", customY);
        hashtable.Add("z", customZ);
        hashtable.Add("speed", customSpeed);
        hashtable.Add("ignoretimescale", true);
        hashtable.Add("delay", customTweenDelay);
        hashtable.Add("name", customTweenName);
        hashtable.Add("easetype", easeType);
        hashtable.Add("islocal", isLocal);
        hashtable.Add("oncomplete", OnCompleteMethod);
        if (onCompleteTarget == null)
        {

            hashtable.Add("oncompletetarget", objToTween);
        }
        else
        {
            hashtable.Add("oncompletetarget", onCompleteTarget);
        }

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, hashtable);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, hashtable);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, hashtable);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, hashtable);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, hashtable);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, hashtable);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, hashtable);
                break;
            default:
                iTween.MoveTo(objToTween, hashtable);
                Debug.LogError("tweenType " + tweenType + " does not exist");
                break;
        }
    }

    /// <summary>
    /// The onupdate method has no target key of its own, so iTween calls it on onUpdateTarget, the
    /// object the value tween is attached to. It receives a Vector2 going from from to to over time
    /// seconds of unscaled time.
    /// </summary>
    public void ValueTo(Vector2 from, Vector2 to, float time, string onupdate, GameObject onUpdateTarget)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("from", from);
        hashtable.Add("to", to);
        hashtable.Add("time", time);
        hashtable.Add("onupdate", onupdate);
        hashtable.Add("onstarttarget", onUpdateTarget);
        hashtable.Add("ignoretimescale", true);
        iTween.ValueTo(onUpdateTarget,hashtable);
    }

    /// <summary>
    /// Same as the Vector2 form, except the callback receives a float.
    /// </summary>
    public void ValueTo(float from, float to, float time, string onupdate, GameObject onUpdateTarget)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("from", from);
        hashtable.Add("to", to);
        hashtable.Add("time", time);
        hashtable.Add("onupdate", onupdate);
        hashtable.Add("onstarttarget", onUpdateTarget);
        hashtable.Add("ignoretimescale", true);
        iTween.ValueTo(onUpdateTarget, hashtable);
    }

    public void OnCompleteTween()
    {
        Debug.Log("Tween Complete");
    }
}
