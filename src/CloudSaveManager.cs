using UnityEngine;
/// <summary>
/// Plain class, not a component. It only raises the cloud-loading-done event.
/// </summary>
public partial class CloudSaveManager : ICloudSave<SavedProperties>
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
}
