using System;
using UnityEngine;

public class GeneralFunctions : MonoBehaviour
{
	
	public static void StartLoadingIndicator()
	{
#if UNITY_EDITOR
		Debug.LogWarning("StartLoadingIndicator");
		return;
#endif
		Handheld.StartActivityIndicator();
	}
	
	public static void StopLoadingIndicator()
	{
#if UNITY_EDITOR
		Debug.LogWarning("StopLoadingIndicator");
		return;
#endif
		Handheld.StopActivityIndicator();
	}
	
	public static bool IsMobile()
	{
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.WP8Player)
		{
			return true;
		}
		
		else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			if (Input.touchCount != 0)
			{
				Debug.Log("Using Unity Remote");
				return true;
			}
		}
		
		return false;
	}

	public static Vector2 WorldToScreen (Vector3 point3D, Camera _camera)
	{
		return (Vector2)_camera.WorldToScreenPoint (point3D);
	}
 
	public static Vector3 ScreenToWorld (Vector2 point2D, Camera _camera)
	{
		return _camera.ScreenToWorldPoint(new Vector3(point2D.x, point2D.y, -_camera.transform.position.z));
	}

    // Convert to RGB Colors
	public static string ColoredText(System.Object initialString, Color color)
	{
		string hex =string.Format("#{0:X2}{1:X2}{2:X2}", (int)(color.r*255f), (int)(color.g*255f), (int)(color.b*255f));
		Debug.Log(hex);
		initialString ="<color="+hex+ ">"+ initialString +"</color>";
		return initialString.ToString();
	}

    // Convert to RGB32 Colors
    public static string ColoredText(System.Object initialString, Color32 color)
    {
        string hex = string.Format("#{0:X2}{1:X2}{2:X2}", color.r, color.g, color.b);
        Debug.Log(hex);
        initialString = "<color=" + hex + ">" + initialString + "</color>";
        return initialString.ToString();
    }

    //Enter color as string
	public static string ColoredText(System.Object initialString, string color)
	{
		initialString ="<color="+color+ ">"+ initialString +"</color>";
		return initialString.ToString();
	}

	public static void GoToURL(string url)
	{
		Application.OpenURL(url);
	}

    public static string ConvertMoney(float money)
    {
        string convertedMoney = string.Empty;
        float currentMoney;

        if ((int)(money / 1000000000) > 0)
        {
            currentMoney = money / 1000000000;
            
            if (money % 1000000000 == 0)
            {
                convertedMoney = Math.Truncate(currentMoney).ToString() + "B";
            }
            else
            {
                convertedMoney = String.Format("{0:0.0}", currentMoney) + "B";
            }
        }
        else if ((int)(money / 1000000) > 0)
        {
            currentMoney = money / 1000000;

            if (money % 1000000 == 0)
            {
                convertedMoney = Math.Truncate(currentMoney).ToString() + "M";
            }
            else
            {
                convertedMoney = String.Format("{0:0.0}", currentMoney) + "M";
            }
        }
        else if ((int)(money / 1000) > 0 && money >= 10000)
        {
            currentMoney = money / 1000;

            if (money % 1000 == 0)
            {
                convertedMoney = Math.Truncate(currentMoney).ToString() + "K";
            }
            else
            {
                convertedMoney = String.Format("{0:0.0}", currentMoney) + "K";
            }
        }
        else
        {
            convertedMoney = ((int)money).ToString();
        }

        return convertedMoney;
    }
}
