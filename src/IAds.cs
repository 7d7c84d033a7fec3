/*
 * Contract for full-screen and banner ads; implementers raise onFullScreenAdClosed through
 * TriggerFullScreenAdClosedEvent.
 */
using UnityEngine;

public delegate void FullScreenAdClosed ();

public interface IAds
{
    event FullScreenAdClosed onFullScreenAdClosed;
    void TriggerFullScreenAdClosedEvent();

    void ShowFullScreenAd(string id, float time);
    void CloseFullScreenAd ();
    void CloseBannerAd ();
}
