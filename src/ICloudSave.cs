/*
 * Generic persistence contract for values of type T; completion of loading reports a LoadMessages
 * result through onCloudLoadingDone.
 */
using UnityEngine;

public interface ICloudSave<T>
{
    event CloudLoadingDone onCloudLoadingDone;
    void TriggerCloudLoadingDoneEvent(LoadMessages errorMessage);

    void CloudSave(T dataToSave);
    T CloudLoad();
}
