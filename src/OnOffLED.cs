using UnityEngine;

/// <summary>
/// Tells listeners that a prize box's light was switched off (BoxWithPrize.TurnOffLightFromBox).
/// </summary>
public class OnOffLED {
    public static event BoxLEDOff onBoxLEDOff;

    public static void TriggerBoxLEDOffEvent(GameObject box)
    {
        if (onBoxLEDOff != null)
        {
            onBoxLEDOff(box);
        }
    }
}
