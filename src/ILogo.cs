using UnityEngine;

/// <summary>
/// Shows the splash logo and removes it when no longer needed.
/// </summary>
public interface ILogo {

	void ShowLogo ();
	void DestroyLogo ();
}
