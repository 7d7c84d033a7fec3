/*
 * Generic persistence contract for T; load completion reports a LoadMessages result through
 * onLoadingDone.
 */
using UnityEngine;

public interface ISave<T>
{
    event LoadingDone onLoadingDone;
    void TriggerLoadingDoneEvent(LoadMessages errorMessage);

    void Save(T dataToSave);
    T Load();
}
