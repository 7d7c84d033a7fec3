/*
 * Scaling axis choice, with explicit values Horizontal 0, Vertical 1 and Both 2.
 */
using UnityEngine;

public enum ScaleType
	{
		Horizontal=0,Vertical=1,Both=2
	}
