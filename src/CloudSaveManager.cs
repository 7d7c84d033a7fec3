using UnityEngine;
/// <summary>
/// Plain class, not a component. No cloud storage is reached from here, so a load always reports
/// ERROR through the cloud-loading-done event and GameManager falls back to the local save.
/// </summary>
public class CloudSaveManager : ICloudSave<SavedProperties>
{
    /// <summary>
    /// Event Denifinive for onCloudLoadingDone. 
    /// </summary>
    public event CloudLoadingDone onCloudLoadingDone;

    /// <summary>
    /// Triggers the CloudLoadingDone event. 
    /// </summary>
    public void TriggerCloudLoadingDoneEvent(LoadMessages errorMessage)
    {
        // With no subscribers the result is dropped.
        if (onCloudLoadingDone != null)
            onCloudLoadingDone(errorMessage);
    }

    /// <summary>
    /// Nothing is stored: there is no cloud storage, and no player is signed in to own it.
    /// </summary>
    public void CloudSave(SavedProperties dataToSave)
    {
        DebugMessages.Write("Cloud save skipped: " + NoCloudReason());
    }

    /// <summary>
    /// Reports ERROR through onCloudLoadingDone and returns null.
    /// </summary>
    public SavedProperties CloudLoad()
    {
        DebugMessages.Write("Cloud load failed: " + NoCloudReason());
        TriggerCloudLoadingDoneEvent(LoadMessages.ERROR);
        return null;
    }

    private string NoCloudReason()
    {
        return Social.localUser.authenticated ? "no cloud storage" : "no signed-in player";
    }
}
