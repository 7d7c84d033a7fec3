/*
 * Contract for showing and destroying a video; completion arrives through onVideoComplete.
 */
using UnityEngine;

public interface IVideo
{
	event VideoComplete onVideoComplete;
    void TriggerVideoCompleteEvent();

    void ShowVideo();
    void DestroyVideo ();
}
