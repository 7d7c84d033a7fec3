using UnityEngine;

/// <summary>
/// Contract for switching between a default cursor and a hover cursor.
/// </summary>
public interface ICursor {
    void SetDefaultCursor ();
    void SetHoverCursor ();
}
