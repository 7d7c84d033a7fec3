/*
 * Holds a transform and a renderer reference, both hidden from the inspector.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
	[HideInInspector]
	public Transform Transf;
	[HideInInspector]
	public Renderer Render;
}
