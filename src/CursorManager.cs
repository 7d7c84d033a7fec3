/*
 * Swaps the hardware cursor between two textures, with the hotspot at the top-left corner. Start
 * shows the default cursor first.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour, ICursor {

    public Texture2D defaultCursor;
    public Texture2D hoverCursor;

    /// <summary>
    /// The two flags let a repeated call for the cursor already shown skip Cursor.SetCursor; both
    /// start false, so the first call always applies its texture.
    /// </summary>
    private bool hoverCursorActive = false;
    private bool defaultCursorActive = false;

    void Start()
    {
        SetDefaultCursor();
    }

    public void SetDefaultCursor()
    {
        if (!defaultCursorActive)
        {
            Cursor.SetCursor(defaultCursor, Vector2.zero, CursorMode.Auto);
            defaultCursorActive = true;
            hoverCursorActive = false;
        }
    }

    public void SetHoverCursor()
    {
        if (!hoverCursorActive)
        {
            Cursor.SetCursor(hoverCursor, Vector2.zero, CursorMode.Auto);
            hoverCursorActive = true;
            defaultCursorActive = false;
        }
    }
}
