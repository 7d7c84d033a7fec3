/*
 * Registers this object's canvas with GameManager and renders it through the GUICamera object's
 * camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
    void Awake()
    {
        GameManager.Instance.SetCanvas(this.gameObject);
        GetComponent<Canvas>().worldCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
    }
}
