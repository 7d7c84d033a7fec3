/*
 * Base for UI screens and popups. It logs an error at start when no CanvasGroup is attached, and
 * Enable and Disable only log unless overridden.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
    if(!GetComponent<CanvasGroup>())
      Debug.LogError("asta tre sa aiba CanvasGroup");
  }

	public virtual void Disable()
	{
		Debug.Log("disable not overrwriten");
	}
	
	public virtual void Enable()
	{
		Debug.Log("enable not overrwriten");
  	}
}
