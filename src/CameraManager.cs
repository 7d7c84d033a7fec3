using UnityEngine;
/// <summary>
/// Class used to manage all the cameras. 
/// </summary>
public class CameraManager : MonoBehaviour {
    /// <summary>
    /// The scene camera from the current scene. 
    /// </summary>
    private static Camera sceneCamera;
    /// <summary>
    ///  Canvas camera. 
    /// </summary>
    public static Canvas loadingCanvas;
    /// <summary>
    /// The GUI camera. 
    /// </summary>
    public static GameObject guiCamera;

    /// <summary>
    /// Initiates all cameras. 
    /// </summary>
    /// <param name="_loadingCanvas"> Loading canvas</param>
    /// <param name="_guiCamera">GUI camera</param>
    public static void InitiateAllCameras(Canvas _loadingCanvas, GameObject _guiCamera)
    {    
        // A null canvas logs an error but is still stored.
        if (_loadingCanvas == null)
            Debug.LogError("_loadingCanvas not found");
        loadingCanvas = _loadingCanvas;
        guiCamera = _guiCamera;
    }
    /// <summary>
    /// Gets the scene camera. 
    /// </summary>
    /// <returns>Scene Camera</returns>
    public static Camera GetSceneCamera()
    {
        // The camera is cached after the first lookup. A destroyed camera compares equal to null,
        // so the lookup runs again after a scene change.
        if (sceneCamera == null)
        {
            int camerasSize = Camera.allCameras.Length;
            // More than three cameras only triggers a warning.
            if (camerasSize > 3)
            {
                Debug.LogWarning("There are more cameras in the scenes than should usually be");
            }
            foreach (Camera camera in Camera.allCameras)
            {
                Debug.Log(camera.gameObject != guiCamera);
                if (camera.gameObject != guiCamera)
                {
                    // The first camera that is not the GUI camera is cached.
                    sceneCamera = camera;
                    break;
                }
            }

        }
        if (sceneCamera == null)
        {
            // Can still return null, so callers must handle that.
            Debug.LogError("No scene camera available");
        }
        return sceneCamera;
    }
    /// <summary>
    /// Sets the camera status. 
    /// </summary>
    /// <param name="_camera">Camera.</param>
    /// <param name="active">If set to <c>true</c> active.</param>
    public static void SetCameraStatus(Camera _camera, bool active)
    {
        _camera.enabled = active;
    }
    /// <summary>
    /// Gets the status of the camera. 
    /// </summary>
    /// <returns><c>true</c>, if camera status was gotten, <c>false</c> otherwise.</returns>
    /// <param name="_camera">Camera.</param>
    public static bool GetCameraStatus(Camera _camera)
    {
        return _camera.enabled;
    }

    /// <summary>
    /// Gets the screen resolution. 
    /// </summary>
    /// <returns>The screen resolution.</returns>
    public static Vector2 GetScreenResolution()
    {
        return new Vector2(Screen.width, Screen.height);
    }
    /// <summary>
    /// Gets the aspect ratio. 
    /// </summary>
    /// <returns>The aspect ratio.</returns>
    public static float GetAspectRatio()
    {
        // Float division: 1920 / 1080 gives 1.777…, while integer division would give 1.
        return (float)Screen.width / Screen.height;
    }
}
