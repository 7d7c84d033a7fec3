using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Log helper used across the game. Every message goes to Debug.Log; when printToScreen is set the
/// last few messages are also kept and drawn on screen by the component GameManager adds.
/// </summary>
public class DebugMessages : MonoBehaviour
{
	/// <summary>
	/// Set by GameManager from its onScreenDebug flag.
	/// </summary>
	public static bool printToScreen;

	// Only this many recent lines are kept; the oldest one is dropped first.
	private const int maxLines = 10;
	private static List<string> lines = new List<string>();

	public static void Write(object message)
	{
		Debug.Log(message);

		if (printToScreen)
		{
			lines.Add(message == null ? "null" : message.ToString());
			if (lines.Count > maxLines)
			{
				lines.RemoveAt(0);
			}
		}
	}

	void OnGUI()
	{
		if (!printToScreen)
			return;

		// One line a row from the top-left corner, each a twentieth of the screen high.
		float lineHeight = Screen.height / 20f;
		for (int i = 0; i < lines.Count; i++)
		{
			GUI.Label(new Rect(10, 10 + i * lineHeight, Screen.width - 20, lineHeight), lines[i]);
		}
	}
}
